/*
 * Keeps isochrone zones and routes from GeoJSON responses in static stores. Their points are
 * converted from WGS84 to Lambert93, then to world positions laid on the terrain. UpdateIso and
 * UpdateRoute parse features into Isochrone and Route objects keyed by coordinates. GetIso and
 * GetRoute find these again by snapping a query to the nearest stored key through GetNearest,
 * whose memo is cleared whenever routes are added. OrderIsochrones runs after loading and records,
 * for every center, the smallest zone of each isochrone that contains it; OrderList then groups
 * nodes by zone. Isochrone and Route also build display tracks through TrackModule and write
 * labels in English, Spanish or French.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using GMaps;

using UnityEngine;
/// <summary>
/// All stores are static, so every caller shares one set of isochrones, routes and nearest lookups,
/// whether it goes through Instance or calls the static methods directly.
/// </summary>
public sealed class IsochroneInfos
{
    #region JSON

    /// <summary>
    /// Keys of the GeoJSON responses: features holds the feature list and properties their
    /// attributes. group_index and center locate an isochrone's origin, and way_points holds
    /// indexes into a route's coordinates, one per stop.
    /// </summary>
    private const string cfeatures = "features";
    private const string cproperties = "properties";
    private const string cgroup_index = "group_index" ;
    private const string ccenter = "center";
    private const string cway_points = "way_points";
    #endregion JSON

    #region Singleton
    /// <summary>
    /// Lazy&lt;T&gt; in its default mode builds the instance once, on first access, even when
    /// several threads ask at the same time.
    /// </summary>
    private static readonly Lazy<IsochroneInfos> _lazy = new Lazy<IsochroneInfos>(() => new IsochroneInfos());

    public static IsochroneInfos Instance
    {
        get
        {
            return _lazy.Value;
        }
    }

    #endregion Singleton

    /// <summary>
    /// Isochrones keyed by their center. The grouped UpdateIso overload stores centers converted to
    /// Lambert93; the other overload stores the coordinate it is given.
    /// </summary>
    private static Dictionary<GPSCoords, Isochrone> isochrones = new Dictionary<GPSCoords, Isochrone>();
    /// <summary>
    /// Routes keyed by the ordered pair (start, end), so a trip from B to A is a separate entry
    /// from A to B.
    /// </summary>
    private static Dictionary<(GPSCoords, GPSCoords), Route> routes = new Dictionary<(GPSCoords, GPSCoords), Route>();
    /// <summary>
    /// Cache of nearest-key lookups, keyed by the queried coordinate and the store searched.
    /// </summary>
    private static Dictionary<(GPSCoords, bool), GPSCoords> nearestCache = new Dictionary<(GPSCoords, bool), GPSCoords>();
    /// <summary>
    /// DataNodes of the tracks whose GameObject was active at the last SaveTrackStatus; null until
    /// the first save.
    /// </summary>
    private static List<DataNode> active = null; // used for saving track visual settings

    /// <summary>
    /// Zones around one center for each transport, by travel time and by distance, plus tables
    /// telling which of these zones holds each other center.
    /// </summary>
    [System.Serializable]
    public class Isochrone
    {



        /// <summary>
        /// Each zone table maps a zone value (seconds for time, metres for distance, as the label
        /// methods divide by 60 and 1000) to that zone's polygon rings, in world positions laid on
        /// the terrain.
        /// </summary>
        Dictionary<int, List<List<Vector3>>> mIsoTimeZone_Car = new Dictionary<int, List<List<Vector3>>>();
        Dictionary<int, List<List<Vector3>>> mIsoTimeZone_Cycle = new Dictionary<int, List<List<Vector3>>>();
        Dictionary<int, List<List<Vector3>>> mIsoTimeZone_Walk = new Dictionary<int, List<List<Vector3>>>();
        Dictionary<int, List<List<Vector3>>> mIsoDistZone_Car = new Dictionary<int, List<List<Vector3>>>();
        Dictionary<int, List<List<Vector3>>> mIsoDistZone_Cycle = new Dictionary<int, List<List<Vector3>>>();
        Dictionary<int, List<List<Vector3>>> mIsoDistZone_Walk = new Dictionary<int, List<List<Vector3>>>();

        /// <summary>
        /// For each transport, maps a center to the smallest time zone of this isochrone that
        /// contains it, or -1 when it lies outside all of them. CalculateInterIso fills it, and
        /// OrderList adds missing entries on demand.
        /// </summary>
        public Dictionary<TypeTransport, Dictionary<GPSCoords, int>> OrderedPointTime = new Dictionary<TypeTransport, Dictionary<GPSCoords, int>>();
        /// <summary>
        /// Same table for distance zones.
        /// </summary>
        public Dictionary<TypeTransport, Dictionary<GPSCoords, int>> OrderedPointDist = new Dictionary<TypeTransport, Dictionary<GPSCoords, int>>();
        /// <summary>
        /// Largest zone value loaded so far for each transport and mode. Starting at Int32.MinValue
        /// means the first zone always replaces it; until then the Km and Minutes views below give
        /// a large negative number.
        /// </summary>
        int maxDist_Car = System.Int32.MinValue;
        int maxDist_Cycle = System.Int32.MinValue;
        int maxDist_Walk = System.Int32.MinValue;
        int maxTime_Car = System.Int32.MinValue;
        int maxTime_Cycle = System.Int32.MinValue;
        int maxTime_Walk = System.Int32.MinValue;

        /// <summary>
        /// Unit views used by the labels: 1500 metres gives 1.5 km, and 900 seconds gives 15
        /// minutes.
        /// </summary>
        public float maxDist_CarKm { get { return maxDist_Car / 1000f; } }
        public float maxDist_CycleKm { get { return maxDist_Cycle / 1000f; } }
        public float maxDist_WalkKm { get { return maxDist_Walk / 1000f; } }
        public float maxTime_CarMinutes { get { return maxTime_Car / 60f; } }
        public float maxTime_CycleMinutes { get { return maxTime_Cycle / 60f; } }
        public float maxTime_WalkMinutes { get { return maxTime_Walk / 60f; } }

        /// <summary>
        /// Loads one polygon feature into the table picked by transport and mode. Each ring becomes
        /// a list of world points on the terrain, and the ring set is stored under
        /// properties.value. Rings already stored under that value are replaced.
        /// </summary>
        public void Loadisochrones(SimpleJSON.JSONNode lRoot, IsochroneInfos.TypeTransport type, bool TimeOverDistance) {
            List<List<Vector3>> lRings = new List<List<Vector3>>();

            // For a GeoJSON Polygon, coordinates is a list of rings, outer boundary first and then
            // any holes, each made of [longitude, latitude] positions.
            var lCoords = lRoot["geometry"]["coordinates"];

            for (int i = 0; i < lCoords.Count; i++) {
                Vector3[] list = new Vector3[lCoords[i].Count];
                for (int j = 0; j < lCoords[i].Count; j++) {

                    // Each position goes to Lambert93 first, then through the application's
                    // coordinate system into world space.
                    var latlnt = Conversion.WGS84ToLambert93(lCoords[i][j][0].AsFloat, lCoords[i][j][1].AsFloat);
                    var coord = BaseApplication.GetInstance().CoordSystem.GPSToWorld(new GPSCoords((float)latlnt.lat, 0, (float)latlnt.lon));
                    list[j] = coord;
                }
                List<Vector3> li = BaseApplication.GetInstance().WorldMng.VerticalProjectPositionsOnTerrain(list).ToList();

                lRings.Add(li);
            }
            // Zone value in seconds or metres, depending on TimeOverDistance.
            var lZoneValue = lRoot[cproperties]["value"].AsInt;
            if (type == TypeTransport.Car) {
                if (TimeOverDistance) {
                    if (!mIsoTimeZone_Car.ContainsKey(lZoneValue))
                        mIsoTimeZone_Car.Add(lZoneValue, lRings);
                    else
                        mIsoTimeZone_Car[lZoneValue] = lRings;
                    // Running maximum, used by ToString for the outermost label and to replace a
                    // -1 zone value.
                    if (lZoneValue > maxTime_Car) {
                        maxTime_Car = lZoneValue;
                    }
                }
                else {
                    if (!mIsoDistZone_Car.ContainsKey(lZoneValue))
                        mIsoDistZone_Car.Add(lZoneValue, lRings);
                    else
                        mIsoDistZone_Car[lZoneValue] = lRings;
                    if (lZoneValue > maxDist_Car) {
                        maxDist_Car = lZoneValue;
                    }
                }
            } else if (type == TypeTransport.Cycle) {
                if (TimeOverDistance) {
                    if (!mIsoTimeZone_Cycle.ContainsKey(lZoneValue))
                        mIsoTimeZone_Cycle.Add(lZoneValue, lRings);
                    else
                        mIsoTimeZone_Cycle[lZoneValue] = lRings;
                    if (lZoneValue > maxTime_Cycle) {
                        maxTime_Cycle = lZoneValue;
                    }
                }
                else {
                    if (!mIsoDistZone_Cycle.ContainsKey(lZoneValue))
                        mIsoDistZone_Cycle.Add(lZoneValue, lRings);
                    else
                        mIsoDistZone_Cycle[lZoneValue] = lRings;
                    if (lZoneValue > maxDist_Cycle) {
                        maxDist_Cycle = lZoneValue;
                    }
                }
            } else if (type == TypeTransport.Walk) {
                if (TimeOverDistance) {
                    if (!mIsoTimeZone_Walk.ContainsKey(lZoneValue))
                        mIsoTimeZone_Walk.Add(lZoneValue, lRings);
                    else
                        mIsoTimeZone_Walk[lZoneValue] = lRings;
                    if (lZoneValue > maxTime_Walk) {
                        maxTime_Walk = lZoneValue;
                    }
                }
                else {
                    if (!mIsoDistZone_Walk.ContainsKey(lZoneValue))
                        mIsoDistZone_Walk.Add(lZoneValue, lRings);
                    else
                        mIsoDistZone_Walk[lZoneValue] = lRings;
                    if (lZoneValue > maxDist_Walk) {
                        maxDist_Walk = lZoneValue;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the nodes lying strictly within distance of CentralPoint on the horizontal x-z
        /// plane. A point uses its world position and a track its first vertex; nodes with no
        /// MapObject or another kind are skipped. CentralPoint's MapObject must be a Point, or the
        /// cast throws.
        /// </summary>
        public static List<DataNode> OrderListByIsoVolDOiseau(DataNode CentralPoint, List<DataNode> pNodes, float distance) {
            List<DataNode> filteredList = new List<DataNode>();
            Vector3 central = ((Point)CentralPoint.MapObject).WorldCoordinates;

            for (int i = 0; i < pNodes.Count; i++) {
                var data = pNodes[i];
                if (data.MapObject != null) {
                    Vector3 lPosition;
                    if (data.MapObject is Point)
                        lPosition = ((Point)data.MapObject).WorldCoordinates;
                    else if (data.MapObject is Track) 
                        lPosition = ((Track)data.MapObject).Points[0];
                    else
                        continue;

                    // Squared distances avoid a square root. With distance 100, an offset of (60,
                    // 80) gives 3600 + 6400 = 10000, which is not below 10000, so that node is
                    // left out.
                    if ((Math.Pow(central.x - lPosition.x, 2) + (Math.Pow(central.z - lPosition.z, 2)) < Math.Pow(distance, 2))) {
                        filteredList.Add(data);
                    }

                }
            }
            return filteredList;
        }

        /// <summary>
        /// Groups nodes by distance zone. Keys are zone values, with -1 for nodes outside every
        /// zone.
        /// </summary>
        public Dictionary<int, List<DataNode>> OrderListByDist(List<DataNode> pNodes, IsochroneInfos.TypeTransport type) {
            return OrderList(pNodes, type, true);
        }

        /// <summary>
        /// Groups nodes by time zone, with the same keys as OrderListByDist.
        /// </summary>
        public Dictionary<int, List<DataNode>> OrderListByTime(List<DataNode> pNodes, IsochroneInfos.TypeTransport type) {
            return OrderList(pNodes, type, false);
        }
        /// <summary>
        /// Reads each node's GeoJSON position, finds which zone of this isochrone holds it and
        /// files the node under that zone value. Zone results are memoized per coordinate in
        /// OrderedPointDist or OrderedPointTime. A center already handled by CalculateInterIso is
        /// therefore not tested again.
        /// </summary>
        Dictionary<int, List<DataNode>> OrderList(List<DataNode> pNodes, IsochroneInfos.TypeTransport type, bool distOverTime) {
            Dictionary<TypeTransport, Dictionary<GPSCoords, int>> stockage;
            if (distOverTime) {
                stockage = OrderedPointDist;
            }
            else {
                stockage = OrderedPointTime;
            }
            // Lets the code below index stockage[type] without a missing-key error.
            if (!stockage.ContainsKey(type)) {
                stockage.Add(type, new Dictionary<GPSCoords, int>());
            }

            Dictionary<int, List<DataNode>> filteredList = new Dictionary<int, List<DataNode>>();
            for (int i = 0; i < pNodes.Count; i++) {
                var data = pNodes[i];

                SimpleJSON.JSONNode lRoot = data.Behaviour.WorldNode;
                if (lRoot == null)
                    continue;

                GPSCoords gPSCoords;

                // A point uses its coordinates and a line string its first vertex. Other geometry
                // types are skipped, as are nodes with no WorldNode.
                if (lRoot["type"] == "Point")
                    gPSCoords = new GPSCoords(lRoot["coordinates"][0].AsFloat, lRoot["coordinates"][1].AsFloat);
                else if (lRoot["type"] == "LineString")
                    gPSCoords = new GPSCoords(lRoot["coordinates"][0][0].AsFloat, lRoot["coordinates"][0][1].AsFloat);
                else
                    continue;

                // -2 marks a coordinate not cached yet. It is kept apart from -1, which is a real
                // cached result meaning outside every zone.
                int priorite = -2;
                if (stockage[type].ContainsKey(gPSCoords)) {
                    priorite = stockage[type][gPSCoords];
                }
                if (priorite != -2) {
                    if (!filteredList.ContainsKey(priorite))
                        filteredList.Add(priorite, new List<DataNode>());
                    filteredList[priorite].Add(data);
                } else {
                    // Cache miss: the zone is computed from the world position and stored, so the
                    // next node at the same coordinate takes the branch above.
                    priorite = -1;
                    var coord = BaseApplication.GetInstance().CoordSystem.GPSToWorld(gPSCoords);

                    // Distance zones fill the distance table, time zones the time table.
                    switch (type) {
                        case IsochroneInfos.TypeTransport.Car:
                            stockage[TypeTransport.Car].Add(gPSCoords, CalculateLimitZone(coord, distOverTime ? this.mIsoDistZone_Car : this.mIsoTimeZone_Car));
                            priorite = stockage[TypeTransport.Car][gPSCoords];
                            break;
                        case IsochroneInfos.TypeTransport.Cycle:
                            stockage[TypeTransport.Cycle].Add(gPSCoords, CalculateLimitZone(coord, distOverTime ? this.mIsoDistZone_Cycle : this.mIsoTimeZone_Cycle));
                            priorite = stockage[TypeTransport.Cycle][gPSCoords];
                            break;
                        case IsochroneInfos.TypeTransport.Walk:
                            stockage[TypeTransport.Walk].Add(gPSCoords, CalculateLimitZone(coord, distOverTime ? this.mIsoDistZone_Walk : this.mIsoTimeZone_Walk));
                            priorite = stockage[TypeTransport.Walk][gPSCoords];
                            break;
                    }

                    if (!filteredList.ContainsKey(priorite))
                        filteredList.Add(priorite, new List<DataNode>());
                    filteredList[priorite].Add(data);
                }

            }
            return filteredList;
        }

        /// <summary>
        /// Runs once per isochrone: any stored entry means the tables were already built, or
        /// started by OrderList, and the Add calls below would throw. For every known center it
        /// records the smallest enclosing zone for each transport, by distance and by time.
        /// </summary>
        public void CalculateInterIso(List<(Vector3, GPSCoords)> points) {
            if (OrderedPointDist.Count > 0 || OrderedPointTime.Count > 0) {
                return;
            }
            // Six tables, one per transport and mode, all filled in one pass over the points.
            Dictionary<GPSCoords, int> routeCar = new Dictionary<GPSCoords, int>();
            Dictionary<GPSCoords, int> routeCycle = new Dictionary<GPSCoords, int>();
            Dictionary<GPSCoords, int> routeWalk = new Dictionary<GPSCoords, int>();
            Dictionary<GPSCoords, int> routeTimeCar = new Dictionary<GPSCoords, int>();
            Dictionary<GPSCoords, int> routeTimeCycle = new Dictionary<GPSCoords, int>();
            Dictionary<GPSCoords, int> routeTimeWalk = new Dictionary<GPSCoords, int>();

            for (int i = 0; i < points.Count; i++) {

                var point = points[i].Item1;


                // Item1 is the world position tested against the zones, and Item2 is the key
                // stored. Add throws on a repeated key; OrderIsochrones builds points from the
                // isochrones' own keys, so they are distinct.
                routeCar.Add(points[i].Item2, CalculateLimitZone(point, this.mIsoDistZone_Car));
                routeCycle.Add(points[i].Item2, CalculateLimitZone(point, this.mIsoDistZone_Cycle));
                routeWalk.Add(points[i].Item2, CalculateLimitZone(point, this.mIsoDistZone_Walk));
                routeTimeCar.Add(points[i].Item2, CalculateLimitZone(point, this.mIsoTimeZone_Car));
                routeTimeCycle.Add(points[i].Item2, CalculateLimitZone(point, this.mIsoTimeZone_Cycle));
                routeTimeWalk.Add(points[i].Item2, CalculateLimitZone(point, this.mIsoTimeZone_Walk));
            }
            OrderedPointDist.Add(TypeTransport.Car, routeCar);
            OrderedPointDist.Add(TypeTransport.Cycle, routeCycle);
            OrderedPointDist.Add(TypeTransport.Walk, routeWalk);
            OrderedPointTime.Add(TypeTransport.Car, routeTimeCar);
            OrderedPointTime.Add(TypeTransport.Cycle, routeTimeCycle);
            OrderedPointTime.Add(TypeTransport.Walk, routeTimeWalk);
        }
        /// <summary>
        /// Visits zone values from largest to smallest and keeps the last one that contains the
        /// point; the first zone that does not contain it ends the search. With zones 300, 600 and
        /// 900 and a point inside 900 and 600 only, it returns 600. A point outside 900 returns -1
        /// at once. Stopping early treats smaller zones as lying inside larger ones.
        /// </summary>
        int CalculateLimitZone(Vector3 pPoint, Dictionary<int, List<List<Vector3>>> pZones) {
            int lSmallestZone = -1;

            foreach (int i in pZones.Keys.OrderByDescending(i => i)) {
                if (InsideShape(pPoint, pZones[i])) {
                    lSmallestZone = i;
                } else {
                    return lSmallestZone;
                }
            }
            return lSmallestZone;
        }
        /// <summary>
        /// Even-odd ray test: counts the edges of every ring crossed by a horizontal ray going
        /// right from p, and an odd count means inside. Holes count too, so a point inside a hole
        /// crosses an even number of edges. GeoJSON rings repeat their first vertex at the end, so
        /// the pairs i, i+1 include the closing edge.
        /// </summary>
        public static bool InsideShape(Vector3 p, List<List<Vector3>> pZone, bool debug = false) {
            var V = new Vector3(float.MaxValue, 0, p.z);
            int count = 0;
            for (int j = 0; j < pZone.Count; j++) {
                for (int i = 0; i < pZone[j].Count - 1; i++) {
                    // test is used only in debug mode, to log and re-run the edge check when the
                    // two checks disagree.
                    bool test = Geometry.Intersects(p, V, pZone[j][i], pZone[j][i + 1]);

                    if (Geometry.HorizRightIntersects(p, pZone[j][i], pZone[j][i + 1])) {
                        if (debug) {
                            var inter = Geometry.GetIntersectionVector3(p, V, pZone[j][i], pZone[j][i + 1]);
                            // Debug only: marks each counted crossing with a sphere raised 60
                            // units above it.
                            var lSphere = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                            lSphere.transform.position = inter + Vector3.up * 60;
                        }
                        count++;
                    } else if (debug && test) {
                        Debug.LogError("HorizRightIntersects error");
                        Geometry.HorizRightIntersects(p, pZone[j][i], pZone[j][i + 1], debug);
                    }
                }
            }
            return count % 2 != 0;
        }

        /// <summary>
        /// Builds and shows a track for one ring, styled ISOStyle. Its GameObject is registered in
        /// TrackModule.mAllTracks under a new DataNode whose id and url get the suffix "_Route".
        /// </summary>
        Track GetIsoTrack(List<Vector3> points, DataNode pData) {
            TrackModule trackMod;
            BaseApplication.GetModule(out trackMod);
            Style styleRoute = Style.GetStyle("ISOStyle");
            var tmpData = new DataNode(pData.Id + "_Route", pData.Url + "_Route", pData.JSONNode, pData.Name);
            var track = new Track();
            track.Data = tmpData;
            track.Data.Behaviour.WorldStyle = styleRoute;
            track.Points = points.ToArray();

            track.LoadObject();
            GameObject trackObj = track.CreateGameObject(trackMod);
            trackMod.mAllTracks.Add(tmpData, trackObj);
            track.Show();
            return track;
        }

        /// <summary>
        /// Hides every track first, then draws one track per zone of the chosen table. Only each
        /// zone's first ring, its outer boundary, is drawn, so holes are not shown.
        /// </summary>
        public List<Track> GetMultiIsoTracks(IsochroneInfos.TypeTransport type, bool TimeOverDist, DataNode pData) {
            TrackModule trackMod;
            BaseApplication.GetModule(out trackMod);
            trackMod.HideAll();
            List<Track> lTracks = new List<Track>();
            if (TimeOverDist) {
                switch (type) {
                    case IsochroneInfos.TypeTransport.Car:
                        foreach (var iso in mIsoTimeZone_Car) {
                            lTracks.Add(GetIsoTrack(iso.Value[0], pData));
                        }
                        break;
                    case IsochroneInfos.TypeTransport.Cycle:
                        foreach (var iso in mIsoTimeZone_Cycle) {
                            lTracks.Add(GetIsoTrack(iso.Value[0], pData));
                        }
                        break;
                    case IsochroneInfos.TypeTransport.Walk:
                        foreach (var iso in mIsoTimeZone_Walk) {
                            lTracks.Add(GetIsoTrack(iso.Value[0], pData));
                        }
                        break;
                }
            }
            else {
                switch (type) {
                    case IsochroneInfos.TypeTransport.Car:
                        foreach (var iso in mIsoDistZone_Car) {
                            lTracks.Add(GetIsoTrack(iso.Value[0], pData));
                        }
                        break;
                    case IsochroneInfos.TypeTransport.Cycle:
                        foreach (var iso in mIsoDistZone_Cycle) {
                            lTracks.Add(GetIsoTrack(iso.Value[0], pData));
                        }
                        break;
                    case IsochroneInfos.TypeTransport.Walk:
                        foreach (var iso in mIsoDistZone_Walk) {
                            lTracks.Add(GetIsoTrack(iso.Value[0], pData));
                        }
                        break;
                }
            }

            return lTracks;
        }
        /// <summary>
        /// Suffix naming the transport in the current language; "fr" and any unlisted language get
        /// French.
        /// </summary>
        string LocomotionTypeToString(IsochroneInfos.TypeTransport locomotionType) {
            string txt = "";

            switch (locomotionType) {
                case IsochroneInfos.TypeTransport.Car:
                    switch (LanguageManager.CurrentLanguage) {
                        case "en":
                            txt += " by car";
                            break;
                        case "es":
                            txt += " en coche";
                            break;
                        case "fr":
                        default:
                            txt += " en voiture";
                            break;
                    }

                    break;
                case IsochroneInfos.TypeTransport.Cycle:
                    switch (LanguageManager.CurrentLanguage) {
                        case "en":
                            txt += " by bike";
                            break;
                        case "es":
                            txt += " a bicicleta";
                            break;
                        case "fr":
                        default:
                            txt += " à vélo";
                            break;
                    }

                    break;
                case IsochroneInfos.TypeTransport.Walk:
                    switch (LanguageManager.CurrentLanguage) {
                        case "en":
                            txt += " walking";
                            break;
                        case "es":
                            txt += " a pie";
                            break;
                        default:
                            txt += " à pied";
                            break;
                    }
                    break;
            }
            return txt;
        }
        /// <summary>
        /// Prefix "more than" or "less than" in the current language, with French for "fr" and any
        /// unlisted language.
        /// </summary>
        string MoreOverLessToString(bool MoreOverLess) {
            string txt = "";

            if (MoreOverLess) {
                switch (LanguageManager.CurrentLanguage) {
                    case "en":
                        txt = "More than ";
                        break;
                    case "es":
                        txt = "Más de ";
                        break;
                    case "fr":
                    default:
                        txt = "A plus de ";
                        break;
                }
            }
            else {
                switch (LanguageManager.CurrentLanguage) {
                    case "en":
                        txt = "Less than ";
                        break;
                    case "es":
                        txt = "Menos de ";
                        break;
                    case "fr":
                    default:
                        txt = "A moins de ";
                        break;
                }

            }
            return txt;
        }
        /// <summary>
        /// Label for the outermost zone: prefix, value, unit, then transport. With English, Car,
        /// distance mode and maxDist_Car 1500, it gives "Less than 1.5km by car". The number uses
        /// the current culture's float formatting, so the decimal separator can be a comma.
        /// </summary>
        public string ToString(IsochroneInfos.TypeTransport locomotionType, bool MoreOverLess = false, bool TimeOverDistance = false) {
            var txt = "";

            txt += MoreOverLessToString(MoreOverLess);

            if (!TimeOverDistance) {
                switch (locomotionType) {
                    case IsochroneInfos.TypeTransport.Car:
                        txt += maxDist_CarKm + "km";
                        break;
                    case IsochroneInfos.TypeTransport.Cycle:
                        txt += maxDist_CycleKm + "km";
                        break;
                    case IsochroneInfos.TypeTransport.Walk:
                        txt += maxDist_WalkKm + "km";
                        break;
                }
            } else {
                switch (locomotionType) {
                    case IsochroneInfos.TypeTransport.Car:
                        txt += maxTime_CarMinutes + " min";
                        break;
                    case IsochroneInfos.TypeTransport.Cycle:
                        txt += maxTime_CycleMinutes + " min";
                        break;
                    case IsochroneInfos.TypeTransport.Walk:
                        txt += maxTime_WalkMinutes + " min";
                        break;
                }
            }
            txt += LocomotionTypeToString(locomotionType);

            return txt;
        }


        /// <summary>
        /// zoneValue is in metres or seconds. -1 means outside all zones and turns into
        /// "more than" the largest zone, of time when TimeOverDistance is set, else of distance.
        /// </summary>
        public string ToString(IsochroneInfos.TypeTransport locomotionType, int zoneValue, bool MoreOverLess = false, bool TimeOverDistance = false) {
            var txt = "";
            // With Walk, time mode and maxTime_Walk 1800, -1 becomes 1800 and MoreOverLess is
            // forced on, giving "More than 30 min walking" in English.
            if (zoneValue == -1) {
                MoreOverLess = true;
                switch (locomotionType) {
                    case IsochroneInfos.TypeTransport.Car:
                        zoneValue = TimeOverDistance ? maxTime_Car : maxDist_Car;
                        break;
                    case IsochroneInfos.TypeTransport.Cycle:
                        zoneValue = TimeOverDistance ? maxTime_Cycle : maxDist_Cycle;
                        break;
                    case IsochroneInfos.TypeTransport.Walk:
                        zoneValue = TimeOverDistance ? maxTime_Walk : maxDist_Walk;
                        break;
                }

            }
            txt += MoreOverLessToString(MoreOverLess);
            // Any other value is shown as given; in distance mode 2500 gives "2.5km".
            if (!TimeOverDistance)
                txt += zoneValue / 1000f + "km";
            else
                txt += zoneValue / 60f + " min";
            txt += LocomotionTypeToString(locomotionType);
            return txt;
        }

        /// <summary>
        /// Concatenates distance labels with no separator. For each zone key of the car distance
        /// table, it adds the car, cycle and walk labels, all with that same value.
        /// </summary>
        public override string ToString()
        {
            string txt = "";

            foreach (int i in mIsoDistZone_Car.Keys)
            {
                txt += ToString(IsochroneInfos.TypeTransport.Car, i);
                txt += ToString(IsochroneInfos.TypeTransport.Cycle, i);
                txt += ToString(IsochroneInfos.TypeTransport.Walk, i);
            }
            return txt;
        }
    }

    /// <summary>
    /// Route between two stops for each transport: world-space polyline, total distance and
    /// duration, step-by-step directions and a cached display track.
    /// </summary>
    [System.Serializable]
    public class Route
    {

        #region JSON

        /// <summary>
        /// Keys read from the route feature: properties.summary holds the totals, and
        /// properties.segments holds one entry per leg, each with its steps.
        /// </summary>
        const string cProperties = "properties";
        const string cSummary = "summary";
        const string cSegment = "segments";
        const string cDistance = "distance";
        const string cDuration = "duration";
        const string csteps = "steps";
        const string cinstruction = "instruction";
        const string cname = "name";
        #endregion JSON
        /// <summary>
        /// One instruction of the directions, with its own distance in metres and duration in
        /// seconds.
        /// </summary>
        [Serializable]
        public struct step
        {
            public string instruction;
            public string name;
            public float distance;
            public float duration;

            /// <summary>
            /// TimeSpan.Hours is only the hours part, 0 to 23, so whole days are not shown. 3725
            /// seconds gives "01h:02m:05s".
            /// </summary>
            public string GetDuration()
            {
                string format = "{0:D2}h:{1:D2}m:{2:D2}s";
                TimeSpan t = TimeSpan.FromSeconds(duration);
                return string.Format(format, t.Hours, t.Minutes, t.Seconds); ;
            }
            /// <summary>
            /// 1250 metres gives "1.25km". string.Format uses the current culture, so the separator
            /// may be a comma.
            /// </summary>
            public string getDistance()
            {
                string format = "{0:0.00}km";
                float km = this.distance / 1000f;
                return string.Format(format, km);
            }
        }

        /// <summary>
        /// Route points for each transport, null until loaded; RouteExist and GetTrack test for
        /// null.
        /// </summary>
        private List<Vector3> mRoute_Car;
        private List<Vector3> mRoute_Cycle;
        private List<Vector3> mRoute_Walk;
        /// <summary>
        /// Directions for each transport, null until LoadSteps or LoadPartSteps sets them, which
        /// StepsExist and getSteps test.
        /// </summary>
        private List<step> Car_steps;
        public float Car_Dist; // en m
        public float Car_duration; // en s
        private List<step> Cycle_steps;
        public float Cycle_Dist;
        public float Cycle_duration;
        private List<step> Walk_steps;
        public float Walk_Dist;
        public float Walk_duration;
        /// <summary>
        /// Display tracks cached by GetTrack. Serialization skips them, so a Route restored that
        /// way starts with none and GetTrack builds them again.
        /// </summary>
        [NonSerialized] private Track carTrack;
        [NonSerialized] private Track cycleTrack;
        [NonSerialized] private Track walkTrack;

        //load Route
        public void LoadRoute(SimpleJSON.JSONNode lRoot, IsochroneInfos.TypeTransport type) {
            float tmpdist = 0f;
            float tmpdur = 0f;
            // If reading the summary throws, the error is logged and both totals stay 0. The
            // geometry is still loaded.
            try
            {
                tmpdist = lRoot[cProperties][cSummary][cDistance].AsFloat;
                tmpdur = lRoot[cProperties][cSummary][cDuration].AsFloat;
            }
            catch (Exception lEx)
            {
                Debug.LogError("Unable to get Route between points : " + lEx.Message);
            }
            var lCoords = lRoot["geometry"]["coordinates"];
            List<Vector3> li = new List<Vector3>();
            Vector3[] list = new Vector3[lCoords.Count];
            for (int j = 0; j < lCoords.Count; j++) {
                var latlnt = Conversion.WGS84ToLambert93(lCoords[j][0].AsFloat, lCoords[j][1].AsFloat);
                var coord = BaseApplication.GetInstance().CoordSystem.GPSToWorld(new GPSCoords((float)latlnt.lat, 0, (float)latlnt.lon));
                list[j] = coord;
            }
            li = BaseApplication.GetInstance().WorldMng.VerticalProjectPositionsOnTerrain(list).ToList();

            switch (type) {
                case IsochroneInfos.TypeTransport.Car:
                    this.mRoute_Car = li;
                    Car_Dist = tmpdist;
                    Car_duration = tmpdur;
                    break;
                case IsochroneInfos.TypeTransport.Cycle:
                    this.mRoute_Cycle = li;
                    Cycle_Dist = tmpdist;
                    Cycle_duration = tmpdur;
                    break;
                case IsochroneInfos.TypeTransport.Walk:
                    this.mRoute_Walk = li;
                    Walk_Dist = tmpdist;
                    Walk_duration = tmpdur;
                    break;
            }
        }

        /// <summary>
        /// Loads one leg of a multi-stop route: positions begin through end, both included, plus
        /// the distance and duration of segment index.
        /// </summary>
        public void LoadPartRoute(SimpleJSON.JSONNode lRoot, IsochroneInfos.TypeTransport type, int begin, int end, int index) {
            float tmpdist = 0f;
            float tmpdur = 0f;
            try
            {
                tmpdist = lRoot[cProperties][cSegment][index][cDistance].AsFloat;
                tmpdur = lRoot[cProperties][cSegment][index][cDuration].AsFloat;
            }
            catch (Exception lEx)
            {
                Debug.LogError("Unable to get Route between points : " + lEx.Message);
            }
            // The range is inclusive: begin 12 and end 30 gives 19 points, read from lCoords[12]
            // to lCoords[30]. Neighbouring legs share their joining vertex.
            var length = end - begin + 1;


            var lCoords = lRoot["geometry"]["coordinates"];
            List<Vector3> li = new List<Vector3>();

            Vector3[] list = new Vector3[length];

            for (int j = 0; j < length; j++) {
                var latlnt = Conversion.WGS84ToLambert93(lCoords[j + begin][0].AsFloat, lCoords[j + begin][1].AsFloat);
                var coord = BaseApplication.GetInstance().CoordSystem.GPSToWorld(new GPSCoords((float)latlnt.lat, 0, (float)latlnt.lon));
                list[j] = coord;
            }
            li = BaseApplication.GetInstance().WorldMng.VerticalProjectPositionsOnTerrain(list).ToList();


            switch (type) {
                case IsochroneInfos.TypeTransport.Car:
                    this.mRoute_Car = li;
                    Car_Dist = tmpdist;
                    Car_duration = tmpdur;
                    break;
                case IsochroneInfos.TypeTransport.Cycle:
                    this.mRoute_Cycle = li;
                    Cycle_Dist = tmpdist;
                    Cycle_duration = tmpdur;
                    break;
                case IsochroneInfos.TypeTransport.Walk:
                    this.mRoute_Walk = li;
                    Walk_Dist = tmpdist;
                    Walk_duration = tmpdur;
                    break;
            }
        }

        /// <summary>
        /// Flattens the steps of every segment, in order, into one list for the transport,
        /// replacing any earlier list.
        /// </summary>
        public void LoadSteps(SimpleJSON.JSONNode lRoot, IsochroneInfos.TypeTransport type) {
            List<step> li = new List<step>();

            var lSegments = lRoot[cProperties][cSegment];
            for (int i = 0; i < lSegments.Count; i++)
            {
                var lSteps = lSegments[i][csteps];
                for (int j = 0; j < lSteps.Count; j++)
                {
                    step s = new step();
                    s.distance = lSteps[j][cDistance].AsFloat;
                    s.duration = lSteps[j][cDuration].AsFloat;
                    s.instruction = lSteps[j][cinstruction];
                    s.name = lSteps[j][cname];
                    li.Add(s);
                }
            }
            switch (type) {
                case IsochroneInfos.TypeTransport.Car:
                    this.Car_steps = li;
                    break;
                case IsochroneInfos.TypeTransport.Cycle:
                    this.Cycle_steps = li;
                    break;
                case IsochroneInfos.TypeTransport.Walk:
                    this.Walk_steps = li;
                    break;
            }
        }
        
        /// <summary>
        /// Builds the steps of segment index alone, used when a route is split into legs.
        /// </summary>
        public void LoadPartSteps(SimpleJSON.JSONNode lRoot, IsochroneInfos.TypeTransport type, int index) {
            List<step> li = new List<step>();

            var lSteps = lRoot[cProperties][cSegment][index][csteps];
            for (int i = 0; i < lSteps.Count; i++)
            {
                step s = new step();
                s.distance = lSteps[i][cDistance].AsFloat;
                s.duration = lSteps[i][cDuration].AsFloat;
                s.instruction = lSteps[i][cinstruction];
                s.name = lSteps[i][cname];
                li.Add(s);
            }
            switch (type) {
                case IsochroneInfos.TypeTransport.Car:
                    this.Car_steps = li;
                    break;
                case IsochroneInfos.TypeTransport.Cycle:
                    this.Cycle_steps = li;
                    break;
                case IsochroneInfos.TypeTransport.Walk:
                    this.Walk_steps = li;
                    break;
            }
        }
        /// <summary>
        /// True once LoadRoute or LoadPartRoute has stored points for that transport.
        /// </summary>
        public bool RouteExist(IsochroneInfos.TypeTransport type) {
            switch (type) {
                case IsochroneInfos.TypeTransport.Car:
                    if (mRoute_Car != null)
                        return true;
                    break;
                case IsochroneInfos.TypeTransport.Cycle:
                    if (mRoute_Cycle != null)
                        return true;
                    break;
                case IsochroneInfos.TypeTransport.Walk:
                    if (mRoute_Walk != null)
                        return true;
                    break;
            }
            return false;
        }
        public bool StepsExist(IsochroneInfos.TypeTransport type) {
            switch (type) {
                case IsochroneInfos.TypeTransport.Car:
                    if (Car_steps != null)
                        return true;
                    break;
                case IsochroneInfos.TypeTransport.Cycle:
                    if (Cycle_steps != null)
                        return true;
                    break;
                case IsochroneInfos.TypeTransport.Walk:
                    if (Walk_steps != null)
                        return true;
                    break;
            }
            return false;
        }

        /// <summary>
        /// Total duration for the transport in the same hh:mm:ss form as step.GetDuration, also
        /// showing only the hours part. An unlisted transport gives "00h:00m:00s".
        /// </summary>
        public string GetDuration(IsochroneInfos.TypeTransport type) {
            string format = "{0:D2}h:{1:D2}m:{2:D2}s";
            TimeSpan t = TimeSpan.Zero;
            switch (type) {
                case IsochroneInfos.TypeTransport.Car:
                    t = TimeSpan.FromSeconds(Car_duration);
                    break;
                case IsochroneInfos.TypeTransport.Cycle:
                    t = TimeSpan.FromSeconds(Cycle_duration);
                    break;
                case IsochroneInfos.TypeTransport.Walk:
                    t = TimeSpan.FromSeconds(Walk_duration);
                    break;
            }
            return string.Format(format, t.Hours, t.Minutes, t.Seconds);
        }
        /// <summary>
        /// Total distance in km with two decimals: Car_Dist 8200 gives "8.20km".
        /// </summary>
        public string getDistance(IsochroneInfos.TypeTransport type) {
            string format = "{0:0.00}km";
            float distance = 0f;
            switch (type) {
                case IsochroneInfos.TypeTransport.Car:
                    distance = Car_Dist / 1000f;
                    break;
                case IsochroneInfos.TypeTransport.Cycle:
                    distance = Cycle_Dist / 1000f;
                    break;
                case IsochroneInfos.TypeTransport.Walk:
                    distance = Walk_Dist / 1000f;
                    break;
            }


            return string.Format(format, distance);
        }
        /// <summary>
        /// Returns the stored list itself, not a copy, or null when none was loaded.
        /// </summary>
        public List<step> getSteps(IsochroneInfos.TypeTransport type) {
            switch (type) {
                case IsochroneInfos.TypeTransport.Car:
                    if (this.Car_steps != null)
                        return (Car_steps);
                    break;
                case IsochroneInfos.TypeTransport.Cycle:
                    if (this.Cycle_steps != null)
                        return (Cycle_steps);
                    break;
                case IsochroneInfos.TypeTransport.Walk:
                    if (this.Walk_steps != null)
                        return (Walk_steps);
                    break;
            }
            return null;
        }

        /// <summary>
        /// Puts each cached track back in Simple mode and hides it; transports with no built track
        /// are skipped.
        /// </summary>
        public void HideTracks() {
            TrackModule trackMod;
            BaseApplication.GetModule(out trackMod);
            if (carTrack != null) {
                carTrack.SetMode(Track.TrackMode.Simple);
                carTrack.Hide();

            }
            if (cycleTrack != null) {
                cycleTrack.SetMode(Track.TrackMode.Simple);
                cycleTrack.Hide();

            }
            if (walkTrack != null) {
                walkTrack.SetMode(Track.TrackMode.Simple);
                walkTrack.Hide();

            }
        }
        /// <summary>
        /// Reuses the cached track if one is set. Otherwise it builds one from the stored points
        /// and keeps it for the next calls, or returns null when that transport has no route.
        /// </summary>
        public Track GetTrack(IsochroneInfos.TypeTransport type, DataNode pData) {
            TrackModule trackMod;
            BaseApplication.GetModule(out trackMod);
            switch (type) {
                case IsochroneInfos.TypeTransport.Car:
                    if (carTrack != null) {
                        // A cached track is shown alone: all other tracks are hidden first.
                        trackMod.HideAll();
                        carTrack.Show();
                        return carTrack;
                    }
                    break;
                case IsochroneInfos.TypeTransport.Cycle:
                    if (cycleTrack != null) {
                        trackMod.HideAll();
                        cycleTrack.Show();
                        return cycleTrack;
                    }

                    break;
                case IsochroneInfos.TypeTransport.Walk:
                    if (walkTrack != null) {
                        trackMod.HideAll();
                        walkTrack.Show();
                        return walkTrack;
                    }

                    break;
                default:
                    break;
            }

            // A new track uses ItinStyle and a DataNode copied from pData, with "_Route" appended
            // to its id and url.
            Style styleRoute = Style.GetStyle("ItinStyle");
            var tmpData = new DataNode(pData.Id + "_Route", pData.Url + "_Route", pData.JSONNode, pData.Name);
            var track = new Track();
            track.Data = tmpData;
            track.Data.Behaviour.WorldStyle = styleRoute;
            switch (type) {
                case IsochroneInfos.TypeTransport.Car:
                    if (mRoute_Car != null)
                        track.Points = mRoute_Car.ToArray();
                    else {
                        Debug.LogWarning("Car Route indisponible. ");
                        return null;
                    }
                    // Cached before it is loaded, so later calls for this transport reuse it.
                    carTrack = track;
                    break;
                case IsochroneInfos.TypeTransport.Cycle:
                    if (mRoute_Cycle != null)
                        track.Points = mRoute_Cycle.ToArray();
                    else {
                        Debug.LogWarning("Cycle Route indisponible. ");
                        return null;
                    }
                    cycleTrack = track;
                    break;
                case IsochroneInfos.TypeTransport.Walk:
                    if (mRoute_Walk != null)
                        track.Points = mRoute_Walk.ToArray();
                    else {
                        Debug.LogWarning("Walk Route indisponible. ");
                        return null;
                    }
                    walkTrack = track;
                    break;
            }
            // After registration in mAllTracks, all tracks are hidden and only this one is shown.
            track.LoadObject();
            GameObject trackObj = track.CreateGameObject(trackMod);
            trackMod.mAllTracks.Add(tmpData, trackObj);
            trackMod.HideAll();
            track.Show();
            return track;
        }
    }

    /// <summary>
    /// Transport modes; each Isochrone and Route keeps separate data for all three.
    /// </summary>
    public enum TypeTransport
    {
        Car,
        Cycle,
        Walk
    }




    /// <summary>
    /// Merges a features list into the isochrone stored at coord, creating it if needed, with coord
    /// used as the key as given. Nothing changes when the response has no features. Zones loaded
    /// again with the same value replace the earlier ones.
    /// </summary>
    public static void UpdateIso(GPSCoords coord, SimpleJSON.JSONNode IsoList, IsochroneInfos.TypeTransport type, bool TimeOverRoute) {

        if (IsoList[cfeatures] != null) {
            Isochrone lIso;

            if (isochrones.ContainsKey(coord)) {
                lIso = isochrones[coord];
            } else {
                lIso = new Isochrone();
            }

            for (int i = 0; i < IsoList[cfeatures].Count; i++) {
                lIso.Loadisochrones(IsoList[cfeatures][i], type, TimeOverRoute);
            }
            // For an existing entry, lIso is the stored object itself, so this assignment keeps
            // the same reference.
            if (isochrones.ContainsKey(coord))
                isochrones[coord] = lIso;
            else
                isochrones.Add(coord, lIso);
        }
    }

    /// <summary>
    /// Loads features that carry their own center and group_index, so one response can update
    /// several isochrones. Each center is converted from WGS84 to Lambert93 and used as the key.
    /// </summary>
    public static void UpdateIso(SimpleJSON.JSONNode IsoList, IsochroneInfos.TypeTransport type, bool TimeOverRoute) {

        int group_index = -1;
        GPSCoords tmpCoord = new GPSCoords();
        Isochrone tmpIso = null;

        for (int i = 0; i < IsoList[cfeatures].Count; i++) {
            var lFeature = IsoList[cfeatures][i];
            // When a feature's group_index differs from group_index, the pending isochrone is
            // stored first, then the one for this feature's center is fetched or created. Storing
            // before fetching lets features with the same center keep adding to one object.
            if (group_index != lFeature[cproperties][cgroup_index].AsInt) {
                if (tmpIso != null) {
                    if (isochrones.ContainsKey(tmpCoord))
                        isochrones[tmpCoord] = tmpIso;
                    else
                        isochrones.Add(tmpCoord, tmpIso);

                }
                var latlnt = Conversion.WGS84ToLambert93(lFeature[cproperties][ccenter][0].AsDouble, lFeature[cproperties][ccenter][1].AsDouble);
                tmpCoord = new GPSCoords((float)latlnt.lat, 0, (float)latlnt.lon); ;
                if (isochrones.ContainsKey(tmpCoord)) {
                    tmpIso = isochrones[tmpCoord];
                } else {
                    tmpIso = new Isochrone();
                }
            }
            tmpIso.Loadisochrones(lFeature, type, TimeOverRoute);
        }
        // Stores the last pending isochrone, which the loop leaves unsaved.
        if (tmpIso != null) {
            if (isochrones.ContainsKey(tmpCoord))
                isochrones[tmpCoord] = tmpIso;
            else
                isochrones.Add(tmpCoord, tmpIso);
        }
    }

    /// <summary>
    /// A and B arrive in WGS84 as longitude/latitude fields and are stored under Lambert93 keys.
    /// LoadRoute and LoadSteps read the route's feature, the first of the features array.
    /// </summary>
    public static void UpdateRoute(GPSCoords A, GPSCoords B, SimpleJSON.JSONNode routeList, IsochroneInfos.TypeTransport type) {
        // New route ends: earlier nearest lookups must be made again.
        nearestCache.Clear();
        var latlnt = Conversion.WGS84ToLambert93(A.longitude, A.latitude);
        A = new GPSCoords((float)latlnt.lat, 0, (float)latlnt.lon); ;
        latlnt = Conversion.WGS84ToLambert93(B.longitude, B.latitude);
        B = new GPSCoords((float)latlnt.lat, 0, (float)latlnt.lon);
        // With no features, the cache clear above is the only effect.
        if (routeList[cfeatures] != null) {
            Route lRoute;
            // An existing pair is updated in place, so loading one transport keeps the other
            // transports' data.
            if (routes.ContainsKey((A, B))) {
                lRoute = routes[(A, B)];
            } else {
                lRoute = new Route();
            }
            lRoute.LoadRoute(routeList[cfeatures][0], type);

            lRoute.LoadSteps(routeList[cfeatures][0], type);
            if (routes.ContainsKey((A, B)))
                routes[(A, B)] = lRoute;
            else
                routes.Add((A, B), lRoute);
        }
    }

    /// <summary>
    /// Splits one multi-stop route response into a Route per consecutive pair of way_points, each
    /// keyed by its ends in Lambert93. For way_points [0, 14, 40], the first leg covers positions 0
    /// to 14 with segment 0, and the second covers 14 to 40 with segment 1.
    /// </summary>
    public static void UpdateRoute(SimpleJSON.JSONNode RouteList, IsochroneInfos.TypeTransport type) {
        // New route ends: earlier nearest lookups must be made again.
        nearestCache.Clear();
        // TabCoord in WGS84. An end equal to it in both fields is keyed by TabCoord itself rather
        // than by a new conversion, so GetRoute(B), which starts from TabCoord, finds that leg.
        // The comparison is exact.
        GPSCoords gPSCoords = GetWGSYAH();
        var feature = RouteList[cfeatures][0];
        SimpleJSON.JSONNode coordinates = feature["geometry"]["coordinates"];
        SimpleJSON.JSONNode waypoints = feature[cproperties][cway_points];
        // n way_points give n - 1 legs; with fewer than two, nothing is stored.
        for (int i = 0; i < feature[cproperties][cway_points].Count - 1; i++) {
            int from_index = waypoints[i].AsInt;
            var begin = new GPSCoords(coordinates[from_index][0].AsFloat, coordinates[from_index][1].AsFloat);
            int to_index = waypoints[i + 1].AsInt;
            var end = new GPSCoords(coordinates[to_index][0].AsFloat, coordinates[to_index][1].AsFloat);
            Route lRoute;
            if (begin.longitude == gPSCoords.longitude && begin.latitude == gPSCoords.latitude) {
                begin = ConfigurationManager.TabCoord;
            } else {
                var latlnt = Conversion.WGS84ToLambert93(begin.longitude, begin.latitude);
                begin = new GPSCoords((float)latlnt.lat, 0, (float)latlnt.lon); ;
            }
            if (end.longitude == gPSCoords.longitude && end.latitude == gPSCoords.latitude) {
                end = ConfigurationManager.TabCoord;
            } else {
                var latlnt = Conversion.WGS84ToLambert93(end.longitude, end.latitude);
                end = new GPSCoords((float)latlnt.lat, 0, (float)latlnt.lon); ;
            }

            // An existing leg is updated in place, keeping the other transports' data.
            if (routes.ContainsKey((begin, end))) {
                lRoute = routes[(begin, end)];
            } else {
                lRoute = new Route();

            }
            lRoute.LoadPartRoute(feature, type, from_index, to_index, i);
            lRoute.LoadPartSteps(feature, type, i);
            if (routes.ContainsKey((begin, end)))
                routes[(begin, end)] = lRoute;
            else
                routes.Add((begin, end), lRoute);
        }
    }
    /// <summary>
    /// Returns the isochrone whose center is nearest to coord, so any coordinate gets one while the
    /// store is not empty; with an empty store it returns null.
    /// </summary>
    public static Isochrone GetIso(GPSCoords coord) {
        coord = GetNearest(coord, false);
        if (isochrones.ContainsKey(coord)) {
            return isochrones[coord];
        }
        return null;
    }
    /// <summary>
    /// Coroutine run after loading. It gives each isochrone the zone tables of all centers,
    /// yielding a frame after each isochrone to spread the work. The store must not gain or lose
    /// keys meanwhile, or the foreach over the dictionary throws on its next step. Centers added
    /// later are missing from the tables, and OrderList computes them on demand.
    /// </summary>
    public static IEnumerator OrderIsochrones() {

        List<(Vector3, GPSCoords)> allPoints = new List<(Vector3, GPSCoords)>();
        // World positions are computed once here and shared by every CalculateInterIso call.
        foreach (var point in isochrones.Keys) {
            var coord = BaseApplication.GetInstance().CoordSystem.GPSToWorld(point);
            allPoints.Add((coord, point));
        }
        foreach (var iso in isochrones) {
            iso.Value.CalculateInterIso(allPoints);
            yield return null;
        }
    }

    /// <summary>
    /// Returns the live store, not a copy; changes made by the caller are seen by every lookup.
    /// </summary>
    public static Dictionary<GPSCoords, Isochrone> GetAllIso() {
        return isochrones;
    }

    /// <summary>
    /// Replaces the whole store by reference. The nearestCache is kept, so earlier nearest
    /// lookups may now point at keys that no longer exist.
    /// </summary>
    public static void LoadFromBin(Dictionary<GPSCoords, Isochrone> isos) {
        isochrones = isos;
    }

    #region Routes

    /// <summary>
    /// Route from TabCoord to B.
    /// </summary>
    public static Route GetRoute(GPSCoords B) {
        return GetRoute(ConfigurationManager.TabCoord, B);
    }
    /// <summary>
    /// Snaps both ends to the nearest route endpoint, then looks up the exact ordered pair. Returns
    /// null when the snapped pair is not a stored route, for instance when both ends snap to the
    /// same point or the stored route runs the other way.
    /// </summary>
    public static Route GetRoute(GPSCoords A, GPSCoords B) {

        A = GetNearest(A, true);
        B = GetNearest(B, true);

        if (routes.ContainsKey((A, B))) {
            return routes[(A, B)];
        }
        return null;
    }

    /// <summary>
    /// Coroutine: removes blacklisted coordinates from coords, which is the caller's own list.
    /// Then, for each consecutive pair with no stored route, it downloads one through
    /// IsochroneModule and waits for it before going on.
    /// </summary>
    public static IEnumerator Voyage(List<GPSCoords> coords, IsochroneInfos.TypeTransport type) {
        //blak list for distances
        string lBlackListPath = Path.Combine(Application.streamingAssetsPath, "Distances", "BlackList.txt");
        // Blacklist entries are pairs of numbers, one pair per line, in WGS84 as matched below.
        var toRemove = new List<(double, double)>();
        if (File.Exists(lBlackListPath)) {
            foreach (string line in File.ReadLines(lBlackListPath)) {
                // Brackets become spaces and the two fields are split on the comma. The numbers
                // are read with a decimal point, whatever the current culture.
                var lFields = line.Replace('[', ' ').Replace(']', ' ').Split(',');
                // A line without two readable numbers throws here and ends the coroutine.
                var x = double.Parse(lFields[0], System.Globalization.CultureInfo.InvariantCulture);
                var z = double.Parse(lFields[1], System.Globalization.CultureInfo.InvariantCulture);
                toRemove.Add((x, z));
            }
        }
        for (int i = 0; i < coords.Count; i++) {
            // Each coordinate is turned back into WGS84 and matched exactly: the first field
            // against lat, the second against lon.
            var c = Conversion.Lambert93ToWGS84(coords[i]);
            for (int j = 0; j < toRemove.Count; j++) {
                if (c.lat == toRemove[j].Item1 && c.lon == toRemove[j].Item2) {
                    Debug.Log(c + " (" + coords[i] + ")" + "  has been deleted from list");
                    coords.RemoveAt(i);
                    // Steps back so the item moved into slot i is checked too.
                    i--;
                    break;
                }
            }
        }
        IsochroneModule isoModule;
        BaseApplication.GetModule(out isoModule);

        List<Route> selectedRoutes = new List<Route>();
        // Legs run between neighbours: for coords A, B, C they are A to B and B to C.
        for (int j = 0; j < coords.Count - 1; j++) {
            var route = GetRoute(coords[j], coords[j + 1]);
            if (route == null) {

                yield return CoroutineObject.GetInstance().StartCoroutine(isoModule.DownloadRoute(coords[j], coords[j + 1], type));
            }
            selectedRoutes.Add(route);
        }
    }
    public static Dictionary<(GPSCoords, GPSCoords), Route> GetAllRoutes() {
        return routes;
    }

    /// <summary>
    /// Replaces the route store by reference; as with the isochrone store, nearestCache is not
    /// cleared.
    /// </summary>
    public static void LoadFromBin(Dictionary<(GPSCoords, GPSCoords), Route> rtes) {
        routes = rtes;
    }

    #endregion Routes
    #region Utils
    /// <summary>
    /// Memoizes the nearest stored key for each queried coordinate, until routes are added by
    /// UpdateRoute. Each mode has its own entries: a coordinate resolved against route points is
    /// resolved again when asked against isochrone centers, and the reverse.
    /// </summary>
    public static GPSCoords GetNearest(GPSCoords coord, bool route) {
        if (nearestCache.ContainsKey((coord, route))) {
            return nearestCache[(coord, route)];
        }
        // With an empty store, this default value is returned and cached like any other result.
        GPSCoords lNearest = new GPSCoords();
        double dist = double.MaxValue;
        if (route) {
            // Both ends of each stored pair are compared, so GetRoute maps A and B onto route
            // points whether they start or end a route.
            foreach (var p in routes.Keys.SelectMany(r => new[] { r.Item1, r.Item2 })) {
                var lon = p.longitude;
                var lat = p.latitude;

                // Squared Euclidean distance on the longitude and latitude fields; comparing needs
                // no square root. The strict < keeps the first of equally near keys.
                var tmpDist = System.Math.Pow((coord.longitude - lon), 2) + System.Math.Pow((coord.latitude - lat), 2);
                if (tmpDist < dist) {
                    dist = tmpDist;
                    lNearest = p;
                }
            }
        } else {
            foreach (var c in isochrones.Keys) {
                var lon = c.longitude;
                var lat = c.latitude;

                var tmpDist = System.Math.Pow((coord.longitude - lon), 2) + System.Math.Pow((coord.latitude - lat), 2);
                if (tmpDist < dist) {
                    dist = tmpDist;
                    lNearest = c;
                }
            }
        }
        // No entry exists yet, since the check at the top returned otherwise.
        nearestCache.Add((coord, route), lNearest);

        return lNearest;
    }
    #endregion Utils
    #region Saving & Loading
    /// <summary>
    /// Records the DataNode of every track whose GameObject is active, reusing the same list each
    /// time.
    /// </summary>
    public static void SaveTrackStatus() {
        if (active == null) {
            active = new List<DataNode>();
        } else {
            active.Clear();
        }

        TrackModule trackMod;
        BaseApplication.GetModule(out trackMod);

        foreach (KeyValuePair<DataNode, GameObject> track in trackMod.mAllTracks) {
            if (track.Value.activeSelf) {
                active.Add(track.Key);
            }
        }
    }
    /// <summary>
    /// Shows the recorded tracks again through TrackModule.ShowAll; does nothing before the first
    /// save.
    /// </summary>
    public static void LoadTrackStatus() {
        if (active != null) {
            TrackModule trackMod;
            BaseApplication.GetModule(out trackMod);
            trackMod.ShowAll(active);
        }
    }
    #endregion Saving & Loading

    /// <summary>
    /// Cached WGS84 form of TabCoord, used by UpdateRoute to recognise legs that start or end
    /// there.
    /// </summary>
    static GPSCoords WGSYAH;
    /// <summary>
    /// Computed on the first call while the cached longitude is still 0, then returned as is.
    /// </summary>
    public static GPSCoords GetWGSYAH() {
        if (WGSYAH.longitude == 0) {
            var lWGS84 = Conversion.Lambert93ToWGS84(ConfigurationManager.TabCoord);
            WGSYAH = new GPSCoords((float)lWGS84.lat, 0, (float)lWGS84.lon);
        }
        return WGSYAH;
    }
}
