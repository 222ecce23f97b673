using System;
using System.IO;
using MapboxAugmentedManager;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Terrain du monde 3D : les altitudes viennent d'une carte des hauteurs décrite par StreamingAssets/terrain.json
/// ({"heightmap": image en niveaux de gris, "extent": [xmin, ymin, xmax, ymax] en Lambert-93, "altitudes": [min, max]
/// en mètres ; noir = min, blanc = max, ligne du bas au sud). Sans ce fichier le terrain est plat (altitude 0).
/// </summary>
public class WorldManager
{
    private const string cTerrainFile = "terrain.json";

    private readonly ICoordinatesSystem mCoordSystem;
    // Hauteurs en mètres, ligne par ligne depuis le sud-ouest ; null : terrain plat
    private float[] mHeights;
    private int mWidth;
    private int mHeight;
    private float mXMin, mYMin, mXMax, mYMax;

    public WorldManager(ICoordinatesSystem pCoordSystem)
    {
        mCoordSystem = pCoordSystem;
        string lPath = Path.Combine(Application.streamingAssetsPath, cTerrainFile);
        if (!File.Exists(lPath))
        {
            return;
        }
        JSONNode lNode = JSON.Parse(File.ReadAllText(lPath));
        Texture2D lTex = new Texture2D(2, 2);
        if (!lTex.LoadImage(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, lNode["heightmap"].Value))))
        {
            Debug.LogWarning("Carte des hauteurs illisible : " + lNode["heightmap"].Value);
            return;
        }
        mWidth = lTex.width;
        mHeight = lTex.height;
        mXMin = lNode["extent"][0].AsFloat;
        mYMin = lNode["extent"][1].AsFloat;
        mXMax = lNode["extent"][2].AsFloat;
        mYMax = lNode["extent"][3].AsFloat;
        float lMin = lNode["altitudes"][0].AsFloat;
        float lMax = lNode["altitudes"][1].AsFloat;

        Color[] lPixels = lTex.GetPixels();
        mHeights = new float[lPixels.Length];
        for (int i = 0; i < lPixels.Length; i++)
        {
            mHeights[i] = lMin + lPixels[i].r * (lMax - lMin);
        }
    }

    /// <summary>
    /// Les positions posées sur le terrain : x et z gardés, y à l'altitude du terrain.
    /// </summary>
    public Vector3[] VerticalProjectPositionsOnTerrain(Vector3[] pPositions)
    {
        float[] lAltitudes = GetTerrainAltitudeUnder(pPositions);
        Vector3[] lProjected = new Vector3[pPositions.Length];
        for (int i = 0; i < pPositions.Length; i++)
        {
            lProjected[i] = new Vector3(pPositions[i].x, lAltitudes[i] * mCoordSystem.Scale, pPositions[i].z);
        }
        return lProjected;
    }

    /// <summary>
    /// L'altitude du terrain en mètres sous chaque position.
    /// </summary>
    public float[] GetTerrainAltitudeUnder(Vector3[] pPositions)
    {
        float[] lAltitudes = new float[pPositions.Length];
        if (mHeights == null)
        {
            return lAltitudes;
        }
        GPSCoords[] lCoords = mCoordSystem.WorldToGPS(pPositions);
        for (int i = 0; i < lCoords.Length; i++)
        {
            lAltitudes[i] = SampleHeight(lCoords[i].longitude, lCoords[i].latitude);
        }
        return lAltitudes;
    }

    // Interpolation bilinéaire ; hors de l'emprise, le bord le plus proche
    private float SampleHeight(float pX, float pY)
    {
        float lU = Math.Clamp((pX - mXMin) / (mXMax - mXMin), 0f, 1f) * (mWidth - 1);
        float lV = Math.Clamp((pY - mYMin) / (mYMax - mYMin), 0f, 1f) * (mHeight - 1);
        int lX0 = (int)lU;
        int lY0 = (int)lV;
        int lX1 = Math.Min(lX0 + 1, mWidth - 1);
        int lY1 = Math.Min(lY0 + 1, mHeight - 1);
        float lFx = lU - lX0;
        float lFy = lV - lY0;
        float lSouth = mHeights[lY0 * mWidth + lX0] * (1 - lFx) + mHeights[lY0 * mWidth + lX1] * lFx;
        float lNorth = mHeights[lY1 * mWidth + lX0] * (1 - lFx) + mHeights[lY1 * mWidth + lX1] * lFx;
        return lSouth * (1 - lFy) + lNorth * lFy;
    }
}
