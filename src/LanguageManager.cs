using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Traductions. Fichier StreamingAssets/traduction.csv, séparé par des ';' :
/// une ligne d'en-tête "key;fr;en;..." puis une ligne par clé : "Main_Start;Démarrer;Start".
/// La langue courante vient de la configuration (ConfigurationManager.Load d'abord).
/// </summary>
public static class LanguageManager
{
    // clé -> texte dans la langue courante
    private static Dictionary<string, string> mTexts = new Dictionary<string, string>();

    public static string CurrentLanguage { get; private set; } = "fr";

    /// <summary>
    /// (Re)lit traduction.csv pour la langue de la configuration ; une langue absente du fichier donne le français.
    /// </summary>
    public static void Load()
    {
        mTexts = new Dictionary<string, string>();
        CurrentLanguage = ConfigurationManager.Language;
        string[] lLines = File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "traduction.csv"));
        List<string> lHeader = new List<string>(lLines[0].Split(';'));
        int lColumn = lHeader.IndexOf(CurrentLanguage);
        if (lColumn < 1)
        {
            lColumn = lHeader.IndexOf("fr");
        }
        for (int i = 1; i < lLines.Length; i++)
        {
            string[] lCells = lLines[i].Split(';');
            if (lColumn < lCells.Length)
            {
                mTexts[lCells[0]] = lCells[lColumn];
            }
        }
    }

    /// <summary>
    /// Texte de la clé dans la langue courante ; la clé elle-même si elle manque.
    /// </summary>
    public static string GetValue(string pKey)
    {
        return mTexts.TryGetValue(pKey, out string lText) ? lText : pKey;
    }
}
