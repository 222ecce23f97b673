using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base des gestionnaires de menus : construit les menus des noeuds depuis les prefabs que leurs modèles
/// nomment, et gère la navigation par Url.
/// </summary>
public abstract class MenuManager : MonoBehaviour
{
    private Transform mTrash;

    public string CurrentUrl { get; set; }

    /// <summary>
    /// Où les éléments réutilisables attendent, hors de l'écran.
    /// </summary>
    public Transform Trash
    {
        get
        {
            if (mTrash == null)
            {
                GameObject lTrash = new GameObject("Trash");
                lTrash.SetActive(false);
                mTrash = lTrash.transform;
                mTrash.SetParent(transform, false);
            }
            return mTrash;
        }
    }

    public abstract void Setup();
    public abstract void UpdateLanguage();
    public abstract void NavigateTo(string url);

    /// <summary>
    /// Navigue vers l'Url du noeud, pour que la logique du gestionnaire s'applique.
    /// </summary>
    public void NavigateTo(DataNode node)
    {
        NavigateTo(node.Url);
    }

    protected void Update()
    {
    }

    /// <summary>
    /// Le menu principal du noeud (son modèle "main" avec son style) ; null quand le noeud n'a pas de menu à lui.
    /// </summary>
    protected IMenu<InfosEnum, InfosEnum> CreateMenu(DataNode pNode, Transform pParent)
    {
        return Create(pNode, pParent, pNode.Behaviour.MainTemplate, pNode.Behaviour.MainStyle);
    }

    /// <summary>
    /// Un élément de la première page (les offices), sélectionné si demandé.
    /// </summary>
    protected IMenu<InfosEnum, InfosEnum> CreateFirstMenu(DataNode pNode, Transform pParent, string pTemplate, Style pStyle, bool pSelected)
    {
        IMenu<InfosEnum, InfosEnum> lMenu = Create(pNode, pParent, pTemplate, pStyle);
        if (lMenu != null && pSelected)
        {
            lMenu.Select(pNode);
        }
        return lMenu;
    }

    /// <summary>
    /// Le fil d'Ariane du noeud (son modèle "breadcrumb") ; null quand il n'en a pas.
    /// </summary>
    protected IMenu<InfosEnum, InfosEnum> CreateBreadcrumb(DataNode pNode, Transform pZone)
    {
        return Create(pNode, pZone, pNode.Behaviour.BreadcrumbTemplate, pNode.Behaviour.BreadcrumbStyle);
    }

    /// <summary>
    /// Vrai quand le menu du noeud s'ouvre par-dessus la page courante.
    /// </summary>
    protected bool IsPopupMenu(DataNode pNode)
    {
        GameObject lPrefab = Load(pNode.Behaviour.MainTemplate);
        return lPrefab != null && lPrefab.GetComponent<IMenu<InfosEnum, InfosEnum>>().IsPopup;
    }

    private IMenu<InfosEnum, InfosEnum> Create(DataNode pNode, Transform pParent, string pTemplate, Style pStyle)
    {
        GameObject lPrefab = Load(pTemplate);
        if (lPrefab == null)
        {
            return null;
        }
        IMenu<InfosEnum, InfosEnum> lMenu = Instantiate(lPrefab).GetComponent<IMenu<InfosEnum, InfosEnum>>();
        lMenu.Init(pNode, pParent, pStyle);
        return lMenu;
    }

    private static GameObject Load(string pTemplate)
    {
        return string.IsNullOrEmpty(pTemplate) ? null : Resources.Load<GameObject>(pTemplate);
    }
}
