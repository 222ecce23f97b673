using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Style nommé : un ensemble clé -> valeur, lu par le nom de la clé (InfosEnum.Value) quelle que soit
/// sa classe ou son type déclaré.
/// Fichier StreamingAssets/styles.json : { "nomDuStyle": { "clé": "valeur", ... }, ... }
/// Couleurs "#RRGGBB" ou "#RRGGBBAA" ; images : chemin d'un PNG relatif à StreamingAssets ;
/// nombres en nombre ou en texte ; Vector2 "x,y" ou [x, y] ; chaînes (souvent le nom d'un autre style).
/// </summary>
public class Style
{
    private static Dictionary<string, Style> mStyles = new Dictionary<string, Style>();
    // Images déjà chargées, par chemin
    private static Dictionary<string, Texture2D> mTextures = new Dictionary<string, Texture2D>();
    private static Dictionary<string, Sprite> mSprites = new Dictionary<string, Sprite>();

    private readonly Dictionary<string, string> mValues = new Dictionary<string, string>();

    public string Name { get; private set; }

    /// <summary>
    /// (Re)lit tous les styles depuis StreamingAssets/styles.json.
    /// </summary>
    public static void Load()
    {
        mStyles = new Dictionary<string, Style>();
        mTextures = new Dictionary<string, Texture2D>();
        mSprites = new Dictionary<string, Sprite>();
        string lText = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "styles.json"));
        using (JsonDocument lDoc = JsonDocument.Parse(lText, new JsonDocumentOptions { AllowTrailingCommas = true }))
        {
            foreach (JsonProperty lStyleProp in lDoc.RootElement.EnumerateObject())
            {
                Style lStyle = new Style { Name = lStyleProp.Name };
                foreach (JsonProperty lProp in lStyleProp.Value.EnumerateObject())
                {
                    lStyle.mValues[lProp.Name] = lProp.Value.ValueKind == JsonValueKind.String ? lProp.Value.GetString() : lProp.Value.GetRawText();
                }
                mStyles[lStyle.Name] = lStyle;
            }
        }
    }

    /// <summary>
    /// Style de ce nom ; null s'il n'existe pas.
    /// </summary>
    public static Style GetStyle(string pName)
    {
        return pName != null && mStyles.TryGetValue(pName, out Style lStyle) ? lStyle : null;
    }

    public bool InfoExist(InfosEnum pKey)
    {
        return mValues.ContainsKey(pKey.Value);
    }

    public bool InfoExistAndNotNullOrEmpty(InfosEnum pKey)
    {
        return !string.IsNullOrEmpty(GetString(pKey));
    }

    /// <summary>
    /// Valeur brute ; null si la clé est absente.
    /// </summary>
    public string GetString(InfosEnum pKey)
    {
        return mValues.TryGetValue(pKey.Value, out string lValue) ? lValue : null;
    }

    /// <summary>
    /// 0 si la clé est absente.
    /// </summary>
    public float GetFloat(InfosEnum pKey)
    {
        float.TryParse(GetString(pKey), NumberStyles.Float, CultureInfo.InvariantCulture, out float lValue);
        return lValue;
    }

    /// <summary>
    /// "x,y" ou [x, y] ; (0,0) si la clé est absente.
    /// </summary>
    public Vector2 GetVec2(InfosEnum pKey)
    {
        string[] lParts = (GetString(pKey) ?? "0,0").Trim('[', ']', ' ').Split(',');
        return new Vector2(float.Parse(lParts[0], CultureInfo.InvariantCulture), float.Parse(lParts[1], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// "#RRGGBB" ou "#RRGGBBAA" ; blanc si la clé est absente.
    /// </summary>
    public Color32 GetColor(InfosEnum pKey)
    {
        return Utils.Str2Color(GetString(pKey));
    }

    /// <summary>
    /// Image dont le chemin est la valeur ; null si la clé est absente, vide ou le fichier manquant.
    /// </summary>
    public Texture2D GetTexture2D(InfosEnum pKey, FilterMode pFilter, TextureWrapMode pWrap)
    {
        Texture2D lTexture = LoadTexture(GetString(pKey));
        if (lTexture != null)
        {
            lTexture.filterMode = pFilter;
            lTexture.wrapMode = pWrap;
        }
        return lTexture;
    }

    /// <summary>
    /// Sprite de toute l'image, nommé d'après son fichier ; null si la clé est absente, vide ou le fichier manquant.
    /// </summary>
    public Sprite GetSprite(InfosEnum pKey)
    {
        string lPath = GetString(pKey);
        Texture2D lTexture = LoadTexture(lPath);
        if (lTexture == null)
        {
            return null;
        }
        if (!mSprites.TryGetValue(lPath, out Sprite lSprite))
        {
            lSprite = Sprite.Create(lTexture, new Rect(0, 0, lTexture.width, lTexture.height), new Vector2(0.5f, 0.5f));
            lSprite.name = Path.GetFileNameWithoutExtension(lPath);
            mSprites[lPath] = lSprite;
        }
        return lSprite;
    }

    private static Texture2D LoadTexture(string pPath)
    {
        if (string.IsNullOrEmpty(pPath))
        {
            return null;
        }
        if (!mTextures.TryGetValue(pPath, out Texture2D lTexture))
        {
            string lFile = Path.Combine(Application.streamingAssetsPath, pPath);
            if (File.Exists(lFile))
            {
                lTexture = new Texture2D(2, 2);
                lTexture.LoadImage(File.ReadAllBytes(lFile));
                lTexture.name = Path.GetFileNameWithoutExtension(pPath);
            }
            // un fichier manquant est retenu aussi (null)
            mTextures[pPath] = lTexture;
        }
        return lTexture;
    }
}
