using System;
using System.Globalization;
using System.Text.RegularExpressions;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.Common;

/// <summary>
/// Fonctions utilitaires partagées par les menus et les fiches.
/// </summary>
public static class Utils
{
    // Une durée : "2h30", "2 h", "45min", "1h05mn"
    private static readonly Regex cDuration = new Regex(@"^\s*(?:(\d+)\s*h)?\s*(?:(\d+)\s*(?:min|mn)?)?\s*$", RegexOptions.IgnoreCase);

    /// <summary>
    /// Convertit une durée écrite ("2h30", "45min") en minutes ; lève une FormatException sur un texte
    /// qui n'est pas une durée (un nombre sans unité n'en est pas une).
    /// </summary>
    public static int StrDurationToMinutes(string pDuration)
    {
        Match lMatch = cDuration.Match(pDuration ?? "");
        bool lHasUnit = Regex.IsMatch(pDuration ?? "", "h|min|mn", RegexOptions.IgnoreCase);
        if (!lMatch.Success || !lHasUnit || (!lMatch.Groups[1].Success && !lMatch.Groups[2].Success))
        {
            throw new System.FormatException("not a duration: " + pDuration);
        }
        int lHours = lMatch.Groups[1].Success ? int.Parse(lMatch.Groups[1].Value) : 0;
        int lMinutes = lMatch.Groups[2].Success ? int.Parse(lMatch.Groups[2].Value) : 0;
        return lHours * 60 + lMinutes;
    }

    /// <summary>
    /// Couleur d'une chaîne "#RRGGBB" ou "#RRGGBBAA" ; blanc quand la chaîne est vide.
    /// </summary>
    public static Color Str2Color(string pColor)
    {
        string lHex = (pColor ?? "").Trim().TrimStart('#');
        if (lHex.Length != 6 && lHex.Length != 8)
        {
            return Color.white;
        }
        byte lAlpha = lHex.Length == 8 ? byte.Parse(lHex.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
        return new Color32(byte.Parse(lHex.Substring(0, 2), NumberStyles.HexNumber), byte.Parse(lHex.Substring(2, 2), NumberStyles.HexNumber),
            byte.Parse(lHex.Substring(4, 2), NumberStyles.HexNumber), lAlpha);
    }

    public static (int, int) AddTuples((int, int) a, (int, int) b)
    {
        return (a.Item1 + b.Item1, a.Item2 + b.Item2);
    }

    public static bool JsonNodeContainsKey(JSONNode pNode, string pKey)
    {
        return pNode != null && pNode[pKey] != null;
    }

    /// <summary>
    /// Crée le prefab du template et renvoie son composant qui implémente l'interface.
    /// </summary>
    public static object CreateObjectWithInterface(string pTemplate, Type pInterface, out GameObject pObject)
    {
        pObject = GameObject.Instantiate(Resources.Load<GameObject>(pTemplate));
        return pObject.GetComponent(pInterface);
    }

    public static T CreateObjectWithComponent<T>(string pPrefab) where T : Component
    {
        return GameObject.Instantiate(Resources.Load<GameObject>(pPrefab)).GetComponent<T>();
    }

    /// <summary>
    /// Reconstruit la mise en page de tout le sous-arbre, des feuilles vers la racine.
    /// </summary>
    public static void RebuildRecursivly(RectTransform pRoot)
    {
        for (int i = 0; i < pRoot.childCount; i++)
        {
            if (pRoot.GetChild(i) is RectTransform lChild)
            {
                RebuildRecursivly(lChild);
            }
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(pRoot);
    }

    /// <summary>
    /// Dimensionne l'image pour qu'elle couvre son cadre en gardant les proportions de sa texture ;
    /// le cadre (un masque) rogne ce qui dépasse.
    /// </summary>
    public static void FitRectTr(RawImage pImage, RectTransform pFrame)
    {
        if (pImage.texture == null)
        {
            return;
        }
        Rect lFrame = pFrame.rect;
        float lScale = Mathf.Max(lFrame.width / pImage.texture.width, lFrame.height / pImage.texture.height);
        RectTransform lImage = pImage.rectTransform;
        lImage.anchorMin = new Vector2(0.5f, 0.5f);
        lImage.anchorMax = new Vector2(0.5f, 0.5f);
        lImage.anchoredPosition = Vector2.zero;
        lImage.sizeDelta = new Vector2(pImage.texture.width * lScale, pImage.texture.height * lScale);
    }

    /// <summary>
    /// QR code du texte : modules pFront sur un fond pBack, en une image carrée de pSize pixels.
    /// </summary>
    public static Sprite StringToQRCode(string pText, Color pFront, Color pBack, int pSize)
    {
        BitMatrix lMatrix = new MultiFormatWriter().encode(pText, BarcodeFormat.QR_CODE, pSize, pSize);
        Texture2D lTexture = new Texture2D(lMatrix.Width, lMatrix.Height);
        for (int y = 0; y < lMatrix.Height; y++)
        {
            for (int x = 0; x < lMatrix.Width; x++)
            {
                // Les textures ont leur origine en bas à gauche
                lTexture.SetPixel(x, lMatrix.Height - 1 - y, lMatrix[x, y] ? pFront : pBack);
            }
        }
        lTexture.Apply();
        return Sprite.Create(lTexture, new Rect(0, 0, lTexture.width, lTexture.height), new Vector2(0.5f, 0.5f));
    }
}
