using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Statistiques d'usage : chaque consultation de page et chaque simulation lancée est une ligne
/// "date;type;url" du fichier statistics.csv des données persistantes.
/// </summary>
public class StatisticModule : MonoBehaviour
{
    public void RegisterConsultation(string pUrl)
    {
        Register("consultation", pUrl);
    }

    public void RegisterSimulation(string pUrl)
    {
        Register("simulation", pUrl);
    }

    private void Register(string pType, string pUrl)
    {
        string lLine = DateTime.Now.ToString("s", CultureInfo.InvariantCulture) + ";" + pType + ";" + pUrl + Environment.NewLine;
        File.AppendAllText(Path.Combine(Application.persistentDataPath, "statistics.csv"), lLine);
    }
}
