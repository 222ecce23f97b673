namespace ORS
{
    /// <summary>
    /// Mesure d'une zone isochrone : temps ou distance.
    /// </summary>
    public enum IsochroneRangeType
    {
        Time,
        Distance
    }
}
