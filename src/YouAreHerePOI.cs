using UnityEngine;

/// <summary>
/// Le point "vous êtes ici" : la position de la borne dans le monde, posée sur le terrain.
/// </summary>
public class YouAreHerePOI : MonoBehaviour
{
    public Vector3 WorldCoordinates
    {
        get
        {
            BaseApplication lApp = BaseApplication.GetInstance();
            return lApp.WorldMng.VerticalProjectPositionsOnTerrain(new[] { lApp.CoordSystem.GPSToWorld(ConfigurationManager.TabCoord) })[0];
        }
    }
}
