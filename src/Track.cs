using System.Linq;
using UnityEngine;

/// <summary>
/// Trace (randonnée, circuit, itinéraire, zone) : une suite de positions du monde posées sur le terrain.
/// </summary>
public class Track : MapObject
{
    /// <summary>
    /// Simple : affichage inchangé ; Visible : affichée ; Invisible : masquée.
    /// </summary>
    public enum TrackMode { Simple, Visible, Invisible }

    /// <summary>
    /// Positions du monde, posées sur le terrain par LoadObject.
    /// </summary>
    public Vector3[] Points { get; set; }
    /// <summary>
    /// Seules ces traces peuvent être parcourues par la simulation.
    /// </summary>
    public bool Simulable { get; set; }
    /// <summary>
    /// Longueur en kilomètres.
    /// </summary>
    public float Distance { get; private set; }
    /// <summary>
    /// Altitudes extrêmes du terrain sous la trace, en mètres.
    /// </summary>
    public float minAltitude { get; private set; }
    public float maxAltitude { get; private set; }

    public override void LoadObject()
    {
        BaseApplication lApp = BaseApplication.GetInstance();
        Points = lApp.WorldMng.VerticalProjectPositionsOnTerrain(Points);
        float[] lAltitudes = lApp.WorldMng.GetTerrainAltitudeUnder(Points);
        minAltitude = lAltitudes.Length > 0 ? lAltitudes.Min() : 0;
        maxAltitude = lAltitudes.Length > 0 ? lAltitudes.Max() : 0;
        float lLength = 0;
        for (int i = 1; i < Points.Length; i++)
        {
            lLength += Vector3.Distance(Points[i - 1], Points[i]);
        }
        Distance = lLength / lApp.CoordSystem.Scale / 1000f;
    }

    public void SetMode(TrackMode pMode)
    {
        if (pMode == TrackMode.Visible)
        {
            Show();
        }
        else if (pMode == TrackMode.Invisible)
        {
            Hide();
        }
    }

    public override Vector3 GetCamPositionToViewObject()
    {
        // Centre de l'emprise et demi-diagonale
        Vector3[] lBounds = Geometry.GetCentroidAndMaxRadius(Points);
        return ViewFrom(lBounds[0], lBounds[1].x);
    }
}
