using UnityEngine;

namespace MapboxAugmentedManager
{
    /// <summary>
    /// Passage des coordonnées (mètres Lambert-93) aux positions du monde 3D et retour.
    /// </summary>
    public interface ICoordinatesSystem
    {
        /// <summary>
        /// Unités du monde par mètre.
        /// </summary>
        float Scale { get; }

        Vector3 GPSToWorld(GPSCoords pCoords);
        GPSCoords[] WorldToGPS(Vector3[] pPositions);
    }
}
