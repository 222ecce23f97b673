using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Temps de trajet : les zones isochrones autour de la borne et les itinéraires, demandés au serveur
/// d'itinéraires de la configuration (API OpenRouteService, réponses GeoJSON).
/// </summary>
public class IsochroneModule : MonoBehaviour
{
    private static readonly HttpClient mClient = new HttpClient();

    /// <summary>
    /// Vrai quand le dernier cache binaire lu l'a été en entier.
    /// </summary>
    public static bool status;

    /// <summary>
    /// Demande l'itinéraire de pFrom à pTo (mètres Lambert-93) et le range avec les autres.
    /// </summary>
    public IEnumerator DownloadRoute(GPSCoords pFrom, GPSCoords pTo, IsochroneInfos.TypeTransport pType)
    {
        GPSCoords lFrom = Conversion.Lambert93ToWGS84(pFrom);
        GPSCoords lTo = Conversion.Lambert93ToWGS84(pTo);
        string lUrl = ConfigurationManager.RoutingServer + "/v2/directions/" + Profile(pType) + "/geojson?start="
            + Coordinates(lFrom) + "&end=" + Coordinates(lTo);
        Task<string> lRequest = mClient.GetStringAsync(lUrl);
        while (!lRequest.IsCompleted)
        {
            yield return null;
        }
        if (lRequest.IsFaulted)
        {
            Debug.LogError("Route download failed: " + lRequest.Exception.InnerException.Message);
            yield break;
        }
        IsochroneInfos.UpdateRoute(lFrom, lTo, JSON.Parse(lRequest.Result), pType);
    }

    /// <summary>
    /// La valeur de la plus petite zone autour de la borne qui contient le noeud (mètres ou secondes), -1 hors des zones.
    /// </summary>
    public int GetSmallestZoneValue(DataNode pNode, ORS.IsochroneRangeType pRange, ORS.TransportProfile pProfile)
    {
        IsochroneInfos.Isochrone lIso = IsochroneInfos.GetIso(ConfigurationManager.TabCoord);
        if (lIso == null)
        {
            return -1;
        }
        IsochroneInfos.TypeTransport lType = pProfile == ORS.TransportProfile.DrivingCar ? IsochroneInfos.TypeTransport.Car
            : pProfile == ORS.TransportProfile.CyclingRegular ? IsochroneInfos.TypeTransport.Cycle : IsochroneInfos.TypeTransport.Walk;
        List<DataNode> lNodes = new List<DataNode> { pNode };
        Dictionary<int, List<DataNode>> lZones = pRange == ORS.IsochroneRangeType.Distance ? lIso.OrderListByDist(lNodes, lType) : lIso.OrderListByTime(lNodes, lType);
        foreach (KeyValuePair<int, List<DataNode>> lZone in lZones)
        {
            return lZone.Key;
        }
        return -1;
    }

    private static string Profile(IsochroneInfos.TypeTransport pType)
    {
        return pType == IsochroneInfos.TypeTransport.Car ? "driving-car" : pType == IsochroneInfos.TypeTransport.Cycle ? "cycling-regular" : "foot-walking";
    }

    private static string Coordinates(GPSCoords pCoords)
    {
        return pCoords.lon.ToString(CultureInfo.InvariantCulture) + "," + pCoords.lat.ToString(CultureInfo.InvariantCulture);
    }
}
