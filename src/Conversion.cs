using System;

/// <summary>
/// WGS84 (degrés) vers Lambert-93 (EPSG:2154, mètres) et retour : projection conique conforme de Lambert
/// sécante sur l'ellipsoïde GRS80 (formules IGN). Les deux sens rendent un GPSCoords :
/// longitude = X ou degrés est, latitude = Y ou degrés nord.
/// </summary>
public static class Conversion
{
    private const double cA = 6378137.0;
    private const double cF = 1 / 298.257222101;
    private const double cX0 = 700000.0;
    private const double cY0 = 6600000.0;
    private const double cLambda0 = 3 * Math.PI / 180;

    private static readonly double mE = Math.Sqrt(cF * (2 - cF));
    // Exposant, constante de la projection et rayon du parallèle d'origine
    private static readonly double mN;
    private static readonly double mC;
    private static readonly double mRho0;

    static Conversion()
    {
        double lPhi1 = 44 * Math.PI / 180;
        double lPhi2 = 49 * Math.PI / 180;
        double lM1 = Math.Cos(lPhi1) / Math.Sqrt(1 - mE * mE * Math.Sin(lPhi1) * Math.Sin(lPhi1));
        double lM2 = Math.Cos(lPhi2) / Math.Sqrt(1 - mE * mE * Math.Sin(lPhi2) * Math.Sin(lPhi2));
        mN = (Math.Log(lM1) - Math.Log(lM2)) / (IsoLatitude(lPhi2) - IsoLatitude(lPhi1));
        mC = cA * lM1 * Math.Exp(mN * IsoLatitude(lPhi1)) / mN;
        mRho0 = mC * Math.Exp(-mN * IsoLatitude(46.5 * Math.PI / 180));
    }

    public static GPSCoords WGS84ToLambert93(double pLon, double pLat)
    {
        double lRho = mC * Math.Exp(-mN * IsoLatitude(pLat * Math.PI / 180));
        double lTheta = mN * (pLon * Math.PI / 180 - cLambda0);
        return new GPSCoords((float)(cX0 + lRho * Math.Sin(lTheta)), (float)(cY0 + mRho0 - lRho * Math.Cos(lTheta)));
    }

    public static GPSCoords Lambert93ToWGS84(GPSCoords pCoords)
    {
        double lDx = pCoords.longitude - cX0;
        double lDy = mRho0 - (pCoords.latitude - cY0);
        double lLambda = cLambda0 + Math.Atan2(lDx, lDy) / mN;
        double lL = -Math.Log(Math.Sqrt(lDx * lDx + lDy * lDy) / mC) / mN;

        // La latitude se déduit de la latitude isométrique par itérations
        double lPhi = 2 * Math.Atan(Math.Exp(lL)) - Math.PI / 2;
        for (int i = 0; i < 10; i++)
        {
            double lES = mE * Math.Sin(lPhi);
            lPhi = 2 * Math.Atan(Math.Pow((1 + lES) / (1 - lES), mE / 2) * Math.Exp(lL)) - Math.PI / 2;
        }
        return new GPSCoords((float)(lLambda * 180 / Math.PI), (float)(lPhi * 180 / Math.PI));
    }

    // Latitude isométrique sur l'ellipsoïde
    private static double IsoLatitude(double pPhi)
    {
        double lES = mE * Math.Sin(pPhi);
        return Math.Log(Math.Tan(Math.PI / 4 + pPhi / 2) * Math.Pow((1 - lES) / (1 + lES), mE / 2));
    }
}
