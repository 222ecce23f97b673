using UnityEngine;

namespace MapboxAugmentedManager
{
    /// <summary>
    /// Monde 3D centré sur un point de référence : x = est, z = nord, y = altitude, en Scale unités par mètre.
    /// </summary>
    public class LambertCoordinatesSystem : ICoordinatesSystem
    {
        private readonly GPSCoords mOrigin;

        public float Scale { get; private set; }

        public LambertCoordinatesSystem(GPSCoords pOrigin, float pScale)
        {
            mOrigin = pOrigin;
            Scale = pScale;
        }

        public Vector3 GPSToWorld(GPSCoords pCoords)
        {
            // Différence en double : les mètres Lambert dépassent la précision utile d'un float
            return new Vector3((float)(((double)pCoords.longitude - mOrigin.longitude) * Scale), pCoords.altitude * Scale,
                (float)(((double)pCoords.latitude - mOrigin.latitude) * Scale));
        }

        public GPSCoords[] WorldToGPS(Vector3[] pPositions)
        {
            GPSCoords[] lCoords = new GPSCoords[pPositions.Length];
            for (int i = 0; i < pPositions.Length; i++)
            {
                lCoords[i] = new GPSCoords((float)(mOrigin.latitude + (double)pPositions[i].z / Scale), pPositions[i].y / Scale,
                    (float)(mOrigin.longitude + (double)pPositions[i].x / Scale));
            }
            return lCoords;
        }
    }
}
