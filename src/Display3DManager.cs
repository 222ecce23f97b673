using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Affichage 3D des objets de carte des noeuds, par groupes nommés ; garde la liste des noeuds affichés.
/// </summary>
public class Display3DManager
{
    private readonly Dictionary<string, List<DataNode>> mGroups = new Dictionary<string, List<DataNode>>();
    private readonly HashSet<DataNode> mShown = new HashSet<DataNode>();

    public void AddGroup(string pGroup, List<DataNode> pNodes)
    {
        mGroups[pGroup] = new List<DataNode>(pNodes);
    }

    /// <summary>
    /// Affiche les noeuds ; avec un groupe, seulement ceux qui en font partie.
    /// </summary>
    public void ShowData(List<DataNode> pNodes, string pGroup = null)
    {
        foreach (DataNode lNode in pNodes)
        {
            ShowData(lNode, false, false, pGroup);
        }
    }

    /// <summary>
    /// Affiche l'objet de carte du noeud (s'il en a un et qu'il appartient au groupe donné).
    /// </summary>
    public void ShowData(DataNode pNode, bool pSelect, bool pMoveCamera, string pGroup = null)
    {
        if (pNode.MapObject == null || (pGroup != null && !InGroup(pNode, pGroup)))
        {
            return;
        }
        pNode.MapObject.Show();
        mShown.Add(pNode);
        if (pSelect)
        {
            pNode.MapObject.SetMode(1);
        }
        if (pMoveCamera)
        {
            BaseApplication.GetInstance().CameraMgr.GoTo(pNode.MapObject.GetCamPositionToViewObject());
        }
    }

    public void HideData(List<DataNode> pNodes, string pGroup = null)
    {
        foreach (DataNode lNode in pNodes)
        {
            if (lNode.MapObject != null && (pGroup == null || InGroup(lNode, pGroup)))
            {
                lNode.MapObject.Hide();
                mShown.Remove(lNode);
            }
        }
    }

    /// <summary>
    /// Le contenu 3D d'une page : le noeud et ses enfants qui ont un objet de carte.
    /// </summary>
    public IEnumerable<DataNode> GetShowData(DataNode pNode)
    {
        return new[] { pNode }.Concat(pNode.Children).Where(n => n.MapObject != null);
    }

    public void HideAllExcept(List<DataNode> pKeep)
    {
        HideData(mShown.Where(n => !pKeep.Contains(n)).ToList());
    }

    /// <summary>
    /// Affiche tous les objets des groupes.
    /// </summary>
    public void ShowAll()
    {
        foreach (List<DataNode> lGroup in mGroups.Values)
        {
            ShowData(lGroup);
        }
    }

    public void HideAll()
    {
        HideData(mShown.ToList());
    }

    private bool InGroup(DataNode pNode, string pGroup)
    {
        return mGroups.ContainsKey(pGroup) && mGroups[pGroup].Contains(pNode);
    }
}
