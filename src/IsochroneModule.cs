using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Temps de trajet : les zones isochrones autour de la borne et les itinéraires, demandés au serveur
/// d'itinéraires de la configuration (API OpenRouteService, réponses GeoJSON).
/// Au démarrage, lit le cache binaire des données persistantes ; sans cache lisible, lit les fichiers de
/// StreamingAssets/Distances (iso_{profil}_{distance|time}.json : zones autour de la borne ;
/// route_{profil}.json : un trajet par les lieux, ses étapes deux à deux) puis écrit le cache.
/// </summary>
public class IsochroneModule : MonoBehaviour, IModule
{
    private const string cIsoCache = "isochrones.bin";
    private const string cRouteCache = "routes.bin";
    private static readonly HttpClient mClient = new HttpClient();
    private static readonly IsochroneInfos.TypeTransport[] mTypes = { IsochroneInfos.TypeTransport.Car, IsochroneInfos.TypeTransport.Cycle, IsochroneInfos.TypeTransport.Walk };

    /// <summary>
    /// Vrai quand le dernier cache binaire lu l'a été en entier.
    /// </summary>
    public static bool status;

    public IEnumerator Setup(Style pStyle, List<DataNode> pNode = null)
    {
        string lIsoCache = Path.Combine(Application.persistentDataPath, cIsoCache);
        string lRouteCache = Path.Combine(Application.persistentDataPath, cRouteCache);
        status = false;
        if (File.Exists(lIsoCache) && File.Exists(lRouteCache))
        {
            // Les routes d'abord : status n'est vrai que si les deux lectures vont au bout
            yield return StartCoroutine(BinaryHandler.GetRouteInfoFromBytes(lRouteCache));
            yield return StartCoroutine(BinaryHandler.GetISOInfoFromBytes(lIsoCache));
        }
        if (status)
        {
            yield break;
        }
        string lFolder = Path.Combine(Application.streamingAssetsPath, "Distances");
        foreach (IsochroneInfos.TypeTransport lType in mTypes)
        {
            foreach (bool lTime in new[] { false, true })
            {
                string lIsoFile = Path.Combine(lFolder, "iso_" + Profile(lType) + (lTime ? "_time.json" : "_distance.json"));
                if (File.Exists(lIsoFile))
                {
                    IsochroneInfos.UpdateIso(ConfigurationManager.TabCoord, JSON.Parse(File.ReadAllText(lIsoFile)), lType, lTime);
                }
            }
            string lRouteFile = Path.Combine(lFolder, "route_" + Profile(lType) + ".json");
            if (File.Exists(lRouteFile))
            {
                IsochroneInfos.UpdateRoute(JSON.Parse(File.ReadAllText(lRouteFile)), lType);
            }
        }
        yield return StartCoroutine(IsochroneInfos.OrderIsochrones());
        BinaryHandler.writeIsoInfo(lIsoCache, IsochroneInfos.GetAllIso());
        BinaryHandler.writeRouteInfo(lRouteCache, IsochroneInfos.GetAllRoutes());
    }

    public bool SetMode(int pMode)
    {
        return false;
    }

    public void UpdateModule()
    {
    }

    public void UpdateLanguage()
    {
    }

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
        // Réponse d'un trajet à deux étapes : rangée par ses points de passage, comme les fichiers
        IsochroneInfos.UpdateRoute(JSON.Parse(lRequest.Result), pType);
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
