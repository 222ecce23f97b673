using System;
using UnityEngine;

/// <summary>
/// Parcours d'une trace à l'abscisse curviligne : une fraction 0..1 de sa longueur donne une position,
/// une direction et un segment.
/// </summary>
public class TrackUtils
{
    public Vector3[] track;

    // Longueur cumulée jusqu'à chaque point, en unités du monde
    private readonly float[] mCumul;

    public float TotalLength { get; private set; }

    public TrackUtils(Vector3[] pPoints)
    {
        track = pPoints;
        mCumul = new float[pPoints.Length];
        for (int i = 1; i < pPoints.Length; i++)
        {
            mCumul[i] = mCumul[i - 1] + Vector3.Distance(pPoints[i - 1], pPoints[i]);
        }
        TotalLength = pPoints.Length > 0 ? mCumul[pPoints.Length - 1] : 0;
    }

    /// <summary>
    /// Indice du point qui commence le segment où se trouve la fraction (bornée à 0..1) ; le dernier point à la fin.
    /// </summary>
    public int GetSeg(float pFrac)
    {
        if (track.Length < 2)
        {
            return 0;
        }
        float lDist = Math.Clamp(pFrac, 0f, 1f) * TotalLength;
        int lIndex = Array.BinarySearch(mCumul, lDist);
        if (lIndex < 0)
        {
            // Premier point au-delà de la distance
            lIndex = ~lIndex - 1;
        }
        return Math.Clamp(lIndex, 0, track.Length - 1);
    }

    /// <summary>
    /// Position à la fraction (bornée à 0..1) de la longueur, et direction du segment (normée).
    /// </summary>
    public Vector3 GetPosOnTrack(float pFrac, out Vector3 pDir)
    {
        if (track.Length < 2)
        {
            pDir = Vector3.zero;
            return track.Length > 0 ? track[0] : Vector3.zero;
        }
        int lSeg = Math.Min(GetSeg(pFrac), track.Length - 2);
        float lSegLength = mCumul[lSeg + 1] - mCumul[lSeg];
        float lT = lSegLength > 0 ? Math.Clamp((Math.Clamp(pFrac, 0f, 1f) * TotalLength - mCumul[lSeg]) / lSegLength, 0f, 1f) : 0;
        pDir = (track[lSeg + 1] - track[lSeg]).normalized;
        return Vector3.Lerp(track[lSeg], track[lSeg + 1], lT);
    }
}
