using System.IO;
using UnityEngine;

/// <summary>
/// Médias des contenus, lus dans le cache local StreamingAssets/medias : un média d'adresse ".../photo.png" est le
/// fichier medias/photo.png. Chaque appel donne une nouvelle texture, que l'appelant peut détruire.
/// </summary>
public class MediaManager
{
    private static MediaManager mInstance;

    public static MediaManager GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new MediaManager();
        }
        return mInstance;
    }

    /// <summary>
    /// La texture du média ; null quand il n'est pas dans le cache ou n'est pas une image lisible.
    /// </summary>
    public Texture2D GetTexture(string pUrl, FilterMode pFilter, TextureWrapMode pWrap)
    {
        string lPath = Path.Combine(Application.streamingAssetsPath, "medias", Path.GetFileName(pUrl ?? ""));
        if (!File.Exists(lPath))
        {
            return null;
        }
        Texture2D lTexture = new Texture2D(2, 2);
        if (!lTexture.LoadImage(File.ReadAllBytes(lPath)))
        {
            return null;
        }
        lTexture.name = Path.GetFileName(lPath);
        lTexture.filterMode = pFilter;
        lTexture.wrapMode = pWrap;
        return lTexture;
    }
}
