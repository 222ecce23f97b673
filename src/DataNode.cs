using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Noeud de l'arbre des données, construit depuis son JSON :
/// { "id", "nom", "behaviour": {...}, "content": {...}, "key_order", "menu": [noeuds enfants] }.
/// Les enfants sont construits avec lui ; leur Url est celle du parent + "/" + id (la racine est "/").
/// </summary>
public class DataNode
{
    private MapObject mMapObject;
    private bool mMapObjectBuilt;

    public string Id { get; private set; }
    public string Name { get; private set; }
    public string Url { get; private set; }
    public List<DataNode> Children { get; private set; } = new List<DataNode>();
    /// <summary>
    /// Le JSON propre du noeud.
    /// </summary>
    public JSONNode JSONNode { get; private set; }
    /// <summary>
    /// Son objet "content" (le noeud absent s'il n'en a pas).
    /// </summary>
    public JSONNode ContentNode { get; private set; }
    public ConfigDefinition.Behaviour Behaviour { get; private set; }

    /// <summary>
    /// Objet de la carte, construit à la première lecture ; null si le noeud n'en a pas.
    /// </summary>
    public MapObject MapObject
    {
        get
        {
            if (!mMapObjectBuilt)
            {
                mMapObjectBuilt = true;
                mMapObject = MapObject.FromNode(this);
            }
            return mMapObject;
        }
    }

    public DataNode(string pId, string pUrl, JSONNode pJson, string pName)
    {
        Id = pId;
        Url = pUrl;
        Name = pName;
        JSONNode = pJson;
        ContentNode = pJson["content"];
        Behaviour = new ConfigDefinition.Behaviour(pJson["behaviour"]);
        string lPrefix = pUrl == "/" ? "" : pUrl;
        for (int i = 0; i < pJson["menu"].Count; i++)
        {
            JSONNode lChildJson = pJson["menu"][i];
            Children.Add(new DataNode(lChildJson["id"], lPrefix + "/" + lChildJson["id"].Value, lChildJson, lChildJson["nom"]));
        }
    }
}
