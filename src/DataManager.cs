using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Arbre des données (singleton). Fichier StreamingAssets/data.json : le noeud racine
/// { "id", "nom", "behaviour": {...}, "content": {...}, "menu": [ noeuds enfants de même forme ] }.
/// Les styles doivent être chargés avant (Style.Load), les comportements les résolvent par nom.
/// </summary>
public class DataManager
{
    private static DataManager mInstance;

    // Url -> noeud, et id -> premier noeud de cet id en largeur d'abord
    private readonly Dictionary<string, DataNode> mByUrl = new Dictionary<string, DataNode>();
    private readonly Dictionary<string, DataNode> mById = new Dictionary<string, DataNode>();

    public static DataManager GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new DataManager();
        }
        return mInstance;
    }

    /// <summary>
    /// (Re)lit data.json et indexe tous les noeuds.
    /// </summary>
    public void Load()
    {
        mByUrl.Clear();
        mById.Clear();
        JSONNode lJson = JSON.Parse(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "data.json")));
        // La racine n'est pas une page : "/" est l'accueil, seuls ses descendants sont indexés
        Queue<DataNode> lQueue = new Queue<DataNode>(new DataNode(lJson["id"], "/", lJson, lJson["nom"]).Children);
        while (lQueue.Count > 0)
        {
            DataNode lNode = lQueue.Dequeue();
            mByUrl[lNode.Url] = lNode;
            if (!string.IsNullOrEmpty(lNode.Id))
            {
                mById.TryAdd(lNode.Id, lNode);
            }
            lNode.Children.ForEach(lQueue.Enqueue);
        }
    }

    /// <summary>
    /// Noeud d'une Url ("/a/b") ou d'un id ("offices") ; null s'il n'existe pas, pour "" et pour "/" (l'accueil).
    /// </summary>
    public DataNode GetNode(string pUrlOrId)
    {
        if (string.IsNullOrEmpty(pUrlOrId))
        {
            return null;
        }
        DataNode lNode;
        (pUrlOrId[0] == '/' ? mByUrl : mById).TryGetValue(pUrlOrId, out lNode);
        return lNode;
    }
}
