namespace ORS
{
    /// <summary>
    /// Moyen de transport d'une zone isochrone.
    /// </summary>
    public enum TransportProfile
    {
        DrivingCar,
        CyclingRegular,
        FootWalking
    }
}
