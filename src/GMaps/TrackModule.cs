using System.Collections.Generic;
using UnityEngine;

namespace GMaps
{
    /// <summary>
    /// Module des traces : garde les traces calculées (itinéraires, zones) par noeud, pour les masquer
    /// ou réafficher ensemble ; parent des GameObjects des traces.
    /// </summary>
    public class TrackModule : MonoBehaviour
    {
        public Dictionary<DataNode, GameObject> mAllTracks = new Dictionary<DataNode, GameObject>();

        public void HideAll()
        {
            foreach (GameObject lTrack in mAllTracks.Values)
            {
                lTrack.SetActive(false);
            }
        }

        /// <summary>
        /// Affiche exactement les traces des noeuds donnés.
        /// </summary>
        public void ShowAll(List<DataNode> pNodes)
        {
            foreach (KeyValuePair<DataNode, GameObject> lTrack in mAllTracks)
            {
                lTrack.Value.SetActive(pNodes.Contains(lTrack.Key));
            }
        }

        /// <summary>
        /// Affiche l'objet de carte du noeud.
        /// </summary>
        public void Show(DataNode pNode)
        {
            if (pNode.MapObject != null)
            {
                pNode.MapObject.Show();
            }
        }
    }
}
