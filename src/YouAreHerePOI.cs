using UnityEngine;

/// <summary>
/// Le point "vous êtes ici" : la position de la borne dans le monde.
/// </summary>
public class YouAreHerePOI : MonoBehaviour
{
    public Vector3 WorldCoordinates
    {
        get
        {
            return BaseApplication.GetInstance().CoordSystem.GPSToWorld(ConfigurationManager.TabCoord);
        }
    }
}
