// Stand-in for the routing server (the OpenRouteService API v2 the kiosk asks for routes and isochrones).
// It computes every answer from its inputs, in the GeoJSON shapes of that API:
//   GET  /v2/directions/{profile}/geojson?start=lon,lat&end=lon,lat
//   POST /v2/directions/{profile}/geojson   {"coordinates": [[lon,lat], ...]}
//   POST /v2/isochrones/{profile}           {"locations": [[lon,lat], ...], "range": [...], "range_type": "distance"|"time"}
// A route runs along a grid: east or west first, then north or south (one step each, then the arrival);
// distances in metres on a local flat Earth, durations from a fixed speed per profile. Isochrones are
// 32-sided circles around each location, of radius the range (distance) or the range times the speed (time).
// Run: dotnet run --project stubs/RoutingServer [-- <port>]   (default 8765, address 127.0.0.1)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public sealed class RoutingServer : IDisposable
{
    const double MetresPerDegree = 111320;
    /// <summary>
    /// Only these three profiles are served and any other gets a 400, whereas OpenRouteService also
    /// offers profiles such as driving-hgv or foot-hiking.
    /// </summary>
    static readonly Dictionary<string, double> Speeds = new() // m/s
    {
        ["driving-car"] = 50 / 3.6, ["cycling-regular"] = 15 / 3.6, ["foot-walking"] = 5 / 3.6,
    };

    readonly HttpListener listener = new();

    public RoutingServer(int port)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(Serve);
    }

    public void Dispose() => listener.Close();

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
        using var server = new RoutingServer(port);
        Console.WriteLine("routing stand-in on http://127.0.0.1:" + port + " (Enter to stop)");
        Console.ReadLine();
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); } catch (Exception) { return; }
            int status = 200;
            string body;
            try { body = Answer(ctx.Request).ToJsonString(); }
            catch (Exception e) { status = 400; body = new JsonObject { ["error"] = e.Message }.ToJsonString(); }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/geo+json";
            ctx.Response.OutputStream.Write(bytes);
            ctx.Response.Close();
        }
    }

    static JsonNode Answer(HttpListenerRequest req)
    {
        string[] parts = req.Url.AbsolutePath.Trim('/').Split('/');
        if (parts.Length < 3 || parts[0] != "v2" || !Speeds.TryGetValue(parts[2], out double speed))
            throw new ArgumentException("unknown path " + req.Url.AbsolutePath);
        JsonNode input = req.HttpMethod == "POST" ? JsonNode.Parse(new StreamReader(req.InputStream).ReadToEnd()) : null;
        if (parts[1] == "directions")
        {
            List<double[]> points = input != null ? Points(input["coordinates"])
                : new List<double[]> { Point(req.QueryString["start"]), Point(req.QueryString["end"]) };
            return Directions(points, speed);
        }
        if (parts[1] == "isochrones")
            return Isochrones(Points(input["locations"]), input["range"].AsArray().Select(r => (double)r).ToList(),
                (string)input["range_type"] == "time" ? speed : 1);
        throw new ArgumentException("unknown service " + parts[1]);
    }

    static double[] Point(string lonLat) => lonLat.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
    static List<double[]> Points(JsonNode array) => array.AsArray().Select(p => new[] { (double)p[0], (double)p[1] }).ToList();
    static JsonArray Coord(double lon, double lat) => new JsonArray(lon, lat);

    // Metres on a locally flat Earth
    static double Metres(double dLon, double dLat, double lat) =>
        Math.Sqrt(Math.Pow(dLon * Math.Cos(lat * Math.PI / 180), 2) + dLat * dLat) * MetresPerDegree;

    /// <summary>
    /// Only the coordinates are read. Options OpenRouteService honours, such as instructions or
    /// preference, are ignored, and the answer has no bbox or metadata.
    /// </summary>
    static JsonNode Directions(List<double[]> points, double speed)
    {
        if (points.Count < 2) throw new ArgumentException("at least two points");
        var coords = new JsonArray(Coord(points[0][0], points[0][1]));
        var segments = new JsonArray();
        var wayPoints = new JsonArray(0);
        double total = 0;
        for (int i = 0; i + 1 < points.Count; i++)
        {
            double[] a = points[i], b = points[i + 1];
            double east = Metres(b[0] - a[0], 0, a[1]), north = Metres(0, b[1] - a[1], a[1]);
            var steps = new JsonArray(
                Step(east, speed, "Head " + (b[0] >= a[0] ? "east" : "west")),
                Step(north, speed, "Head " + (b[1] >= a[1] ? "north" : "south")),
                Step(0, speed, "Arrive at your destination"));
            coords.Add(Coord(b[0], a[1]));
            coords.Add(Coord(b[0], b[1]));
            wayPoints.Add(coords.Count - 1);
            segments.Add(new JsonObject { ["distance"] = east + north, ["duration"] = (east + north) / speed, ["steps"] = steps });
            total += east + north;
        }
        var properties = new JsonObject
        {
            ["segments"] = segments,
            ["summary"] = new JsonObject { ["distance"] = total, ["duration"] = total / speed },
            ["way_points"] = wayPoints,
        };
        return Collection(new JsonObject
        {
            ["type"] = "Feature", ["properties"] = properties,
            ["geometry"] = new JsonObject { ["type"] = "LineString", ["coordinates"] = coords },
        });
    }

    /// <summary>
    /// Steps lack the type and way_points fields that OpenRouteService steps carry.
    /// </summary>
    static JsonObject Step(double distance, double speed, string instruction) => new()
    {
        ["distance"] = distance, ["duration"] = distance / speed, ["instruction"] = instruction, ["name"] = "-",
    };

    /// <summary>
    /// A missing range_type counts as distance here, while OpenRouteService defaults to time;
    /// interval and other isochrone options are ignored.
    /// </summary>
    static JsonNode Isochrones(List<double[]> centres, List<double> ranges, double metresPerUnit)
    {
        var features = new List<JsonNode>();
        for (int g = 0; g < centres.Count; g++)
            foreach (double value in ranges)
            {
                double[] c = centres[g];
                double radius = value * metresPerUnit;
                var ring = new JsonArray();
                for (int k = 0; k <= 32; k++) // the last point repeats the first: a closed ring
                {
                    double angle = 2 * Math.PI * (k % 32) / 32;
                    ring.Add(Coord(c[0] + radius * Math.Cos(angle) / (MetresPerDegree * Math.Cos(c[1] * Math.PI / 180)),
                        c[1] + radius * Math.Sin(angle) / MetresPerDegree));
                }
                features.Add(new JsonObject
                {
                    ["type"] = "Feature",
                    ["properties"] = new JsonObject { ["group_index"] = g, ["value"] = value, ["center"] = Coord(c[0], c[1]) },
                    ["geometry"] = new JsonObject { ["type"] = "Polygon", ["coordinates"] = new JsonArray(ring) },
                });
            }
        return Collection(features.ToArray());
    }

    static JsonNode Collection(params JsonNode[] features) =>
        new JsonObject { ["type"] = "FeatureCollection", ["features"] = new JsonArray(features) };
}
