using UnityEngine;

/// <summary>
/// Lieu ponctuel : un marqueur tourné vers la caméra.
/// </summary>
public class Point : MapObject
{
    // Agrandissement du marqueur sélectionné
    private const float cSelectedScale = 1.5f;

    /// <summary>
    /// Mètres Lambert-93.
    /// </summary>
    public GPSCoords GPSCoord { get; set; }
    /// <summary>
    /// Position dans le monde, sur le terrain.
    /// </summary>
    public Vector3 WorldCoordinates { get; private set; }

    public override void LoadObject()
    {
        BaseApplication lApp = BaseApplication.GetInstance();
        WorldCoordinates = lApp.WorldMng.VerticalProjectPositionsOnTerrain(new[] { lApp.CoordSystem.GPSToWorld(GPSCoord) })[0];
    }

    public override GameObject CreateGameObject(GMaps.TrackModule pModule)
    {
        base.CreateGameObject(pModule);
        mGameObject.transform.position = WorldCoordinates;
        // Le marqueur pivote seulement autour de la verticale
        LookAt lLookAt = mGameObject.AddComponent<LookAt>();
        lLookAt.freezeXRotation = true;
        lLookAt.freezeZRotation = true;
        return mGameObject;
    }

    public override void SetMode(int pMode)
    {
        base.SetMode(pMode);
        if (mGameObject != null)
        {
            mGameObject.transform.localScale = Vector3.one * (pMode > 0 ? cSelectedScale : 1f);
        }
    }

    public override Vector3 GetCamPositionToViewObject()
    {
        return ViewFrom(WorldCoordinates, 0);
    }
}
