using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Coordonnées d'un lieu. Dans les données du monde ce sont des mètres Lambert-93 (longitude = X est,
/// latitude = Y nord) ; seules Conversion et les données de routage y mettent des degrés WGS84.
/// Égalité par valeur : sert de clé de dictionnaire (comparaison exacte des flottants).
/// </summary>
[Serializable]
public struct GPSCoords : IEquatable<GPSCoords>
{
    public float longitude;
    public float latitude;
    public float altitude;

    public GPSCoords(float pLongitude, float pLatitude)
    {
        longitude = pLongitude;
        latitude = pLatitude;
        altitude = 0;
    }

    /// <summary>
    /// Ordre latitude, altitude, longitude : celui des appels new GPSCoords(r.lat, 0, r.lon).
    /// </summary>
    public GPSCoords(float pLatitude, float pAltitude, float pLongitude)
    {
        longitude = pLongitude;
        latitude = pLatitude;
        altitude = pAltitude;
    }

    public double lon { get { return longitude; } }
    public double lat { get { return latitude; } }

    /// <summary>
    /// Permet (double lon, double lat) = ...
    /// </summary>
    public void Deconstruct(out double pLon, out double pLat)
    {
        pLon = longitude;
        pLat = latitude;
    }

    /// <summary>
    /// x = longitude, y = latitude.
    /// </summary>
    public Vector2 ToVector2()
    {
        return new Vector2(longitude, latitude);
    }

    /// <summary>
    /// Mêmes axes que le monde : x = longitude, y = altitude, z = latitude.
    /// </summary>
    public Vector3 ToVector3()
    {
        return new Vector3(longitude, altitude, latitude);
    }

    public bool Equals(GPSCoords pOther)
    {
        return longitude == pOther.longitude && latitude == pOther.latitude && altitude == pOther.altitude;
    }

    public override bool Equals(object pOther)
    {
        return pOther is GPSCoords lOther && Equals(lOther);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(longitude, latitude, altitude);
    }

    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "({0}, {1})", longitude, latitude);
    }
}
