using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Configuration de la borne. Fichier StreamingAssets/config.json :
/// { "template": "EVLAVAN", "language": "fr", "season": "SUMMER", "tabCoord": [x, y],
///   "modules": [ { "class": "SimulationModule", "style": "Simulation" } ], "routingServer": "http://..." }
/// tabCoord : position de la borne en mètres Lambert-93 ; season : SUMMER ou WINTER.
/// </summary>
public static class ConfigurationManager
{
    private static string mTemplate = "";

    public static string Language { get; private set; } = "fr";
    public static GPSCoords TabCoord { get; private set; }
    /// <summary>
    /// Modules à démarrer : nom de la classe et nom de son style.
    /// </summary>
    public static List<(string Class, string Style)> Modules { get; private set; } = new List<(string Class, string Style)>();
    /// <summary>
    /// Adresse du serveur d'itinéraires et d'isochrones.
    /// </summary>
    public static string RoutingServer { get; private set; } = "";

    /// <summary>
    /// (Re)lit config.json ; règle aussi la saison choisie.
    /// </summary>
    public static void Load()
    {
        JSONNode lRoot = JSON.Parse(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "config.json")));
        mTemplate = lRoot["template"].Value;
        Language = lRoot["language"] == null ? "fr" : lRoot["language"].Value;
        TabCoord = new GPSCoords(lRoot["tabCoord"][0].AsFloat, lRoot["tabCoord"][1].AsFloat);
        Modules = new List<(string Class, string Style)>();
        for (int i = 0; i < lRoot["modules"].Count; i++)
        {
            Modules.Add((lRoot["modules"][i]["class"].Value, lRoot["modules"][i]["style"].Value));
        }
        RoutingServer = lRoot["routingServer"].Value;
        Season.selectedSeason = lRoot["season"] == "WINTER" ? SeasonEnum.WINTER : SeasonEnum.SUMMER;
    }

    /// <summary>
    /// Nom du modèle d'application ("EVLAVAN").
    /// </summary>
    public static string GetTemplate()
    {
        return mTemplate;
    }
}
