/*
 * Each test starts the app on the Isochrones data. It then either taps through the Office pages
 * and checks the text dump from Kiosk.Screen, or calls IsochroneInfos directly for zones and
 * routes. Lookups return the nearest stored place, so cKiosk and cPont only need to lie near
 * stored points. Positions are Lambert 93 values and are converted to WGS84 before they reach
 * UpdateRoute. DataWith builds altered copies of the data folder for the cases that need one
 * setting changed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using GMaps;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>
/// Travel times and routes: the isochrone module and its cache, the itinerary page, the travel-time list,
/// Voyage against the routing server stand-in; the rules they rest on.
/// </summary>
public class TravelTimesTests
{
    const string cOffices = "EVLAVANCanvas(Clone)/EVLAVANMenuManager/Home/FirstMenu/Viewport/Content/";
    const string cPage = "EVLAVANCanvas(Clone)/EVLAVANMenuManager/Menu/Tabs/Panel/DynamicZone/ScrollView_DynamicPart/";
    const string cList = cPage + "IsochroneListMenu(Clone)/";
    /// <summary>
    /// Lambert 93 positions used as lookup keys: cKiosk for the zones and cPont for the route to Le
    /// pont.
    /// </summary>
    static readonly GPSCoords cKiosk = new GPSCoords(999760, 6543350);
    static readonly GPSCoords cPont = new GPSCoords(1000900, 6544300);

    // From the office to the travel-time page, as a finger goes
    static void OpenTravelTimes()
    {
        Kiosk.Start<EVLAVAN_App>("Isochrones");
        Kiosk.Click(cOffices + "Office");
    }

    [Fact]
    public void StartLoadsZonesAndRoutesAndTheNextRunReadsThemFromTheCache()
    {
        Kiosk.Start<EVLAVAN_App>("Isochrones");
        // A start without persistentDataPath leaves status false. The second start passes that
        // path, and status turns true, which is how these tests tell that the cache was read.
        Assert.False(IsochroneModule.status);
        IsochroneInfos.Route lRoute = IsochroneInfos.GetRoute(cPont);
        Assert.Equal(3, lRoute.getSteps(IsochroneInfos.TypeTransport.Walk).Count);
        Assert.Equal(5, IsochroneInfos.GetIso(cKiosk).maxDist_CarKm);

        Kiosk.Start<EVLAVAN_App>("Isochrones", Application.persistentDataPath);
        Assert.True(IsochroneModule.status);
        IsochroneInfos.Route lRead = IsochroneInfos.GetRoute(cPont);
        // The cached route is a new object, so it is compared by car distance and by the sequence
        // of walking instructions rather than by reference.
        Assert.NotSame(lRoute, lRead);
        Assert.Equal(lRoute.Car_Dist, lRead.Car_Dist);
        Assert.Equal(lRoute.getSteps(IsochroneInfos.TypeTransport.Walk).Select(s => s.instruction), lRead.getSteps(IsochroneInfos.TypeTransport.Walk).Select(s => s.instruction));
        Assert.Equal(5, IsochroneInfos.GetIso(cKiosk).maxDist_CarKm);
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void TheItineraryPageListsATransportPerRouteAndATapShowsItsStepsAndTrack()
    {
        // On a second visit the list hands out its pooled items again
        OpenTravelTimes();
        Kiosk.Click("EVLAVANCanvas(Clone)/EVLAVANMenuManager/Menu/Header/NavigationButtons/BackButton");
        Kiosk.Click(cOffices + "Office");
        // Le pont sits in the under-2 km car band, so that band must be opened before the place
        // can be tapped.
        Kiosk.Click(cList + "ParentList/A moins de 2km en voiture");
        Kiosk.Click(cList + "childrenList/Le pont");
        string lScreen = Kiosk.Screen();
        Assert.Contains("Name text \"Voiture\"", lScreen);
        Assert.Contains("Name text \"Vélo\"", lScreen);
        Assert.Contains("Name text \"À pied\"", lScreen);
        Assert.Contains("Text text \"1 rue du Pont\"", lScreen);
        // No step is shown until a transport is tapped.
        Assert.DoesNotContain("Instruction", lScreen);

        Kiosk.Click(cPage + "DistMenu(Clone)/Corps/transport(Clone)");
        lScreen = Kiosk.Screen();
        Assert.Contains("Instruction text \"Head east\"", lScreen);
        Assert.Contains("Instruction text \"Arrive at your destination\"", lScreen);
        // A second tap shows the same track again
        Kiosk.Click(cPage + "DistMenu(Clone)/Corps/transport(Clone)");
        TrackModule lTracks;
        BaseApplication.GetModule(out lTracks);
        // Assert.Single requires exactly one pont_Route entry, so the repeated tap must reuse the
        // track instead of adding another. The track must also still be active rather than toggled
        // off.
        Assert.True(Assert.Single(lTracks.mAllTracks, t => t.Key.Id == "pont_Route").Value.activeSelf);
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void TheItineraryQRCodeOfALinePlaceIsItsFirstPoint()
    {
        OpenTravelTimes();
        Kiosk.Click(cList + "ParentList/A plus de 5km en voiture");
        Kiosk.Click(cList + "childrenList/Le col");
        // Le col is stored as a line, and the QR of its Adresse block must encode that line's
        // first point as a geo URI.
        Assert.Equal("geo:45.953323,6.965074", SheetsTests.OpenAndReadQR("DistMenu(Clone)/Corps/Adresse"));
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void TheTravelTimePageGroupsPlacesInCarBandsAndATapListsABand()
    {
        OpenTravelTimes();
        string lScreen = Kiosk.Screen();
        Assert.Contains("Text text \"A moins de 2km en voiture\"", lScreen);
        Assert.Contains("Text text \"A moins de 5km en voiture\"", lScreen);
        Assert.Contains("Text text \"A plus de 5km en voiture\"", lScreen);
        Assert.DoesNotContain("La gare", lScreen);

        Kiosk.Click(cList + "ParentList/A moins de 5km en voiture");
        lScreen = Kiosk.Screen();
        Assert.Contains("Text text \"La gare\"", lScreen);
        Assert.DoesNotContain("Le pont", lScreen);
        // After the tap only the chosen band's places show: the band labels and Le pont, which
        // belongs to the 2 km band, are gone.
        Assert.DoesNotContain("en voiture", lScreen);
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void VoyageFetchesTheMissingLegsFromTheRoutingServer()
    {
        Kiosk.Start<EVLAVAN_App>("Isochrones");
        // Beyond every stored place: no leg of this tour is known yet
        GPSCoords lA = new GPSCoords(1012000, 6552000);
        GPSCoords lB = new GPSCoords(1015000, 6553000);
        // No route exists yet between these points, so any route found afterwards came from the
        // routing server.
        Assert.Null(IsochroneInfos.GetRoute(lA, lB));
        bool lDone = false;
        IEnumerator Travel()
        {
            // The tour A, B, A needs both the A-to-B and B-to-A legs. Yielding the nested
            // enumerator means lDone is set only once Voyage has finished.
            yield return IsochroneInfos.Voyage(new List<GPSCoords> { lA, lB, lA }, IsochroneInfos.TypeTransport.Car);
            lDone = true;
        }
        // The server on port 8765 exists only inside this using block, so the frame loop must
        // finish within it.
        using (new RoutingServer(8765))
        {
            // The blacklist is read at once, here under a comma-decimal culture
            CultureInfo lCulture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            CoroutineObject.GetInstance().StartCoroutine(Travel());
            // StartCoroutine runs the coroutine up to its first yield at once, so restoring the
            // culture right after limits fr-FR to that first stretch.
            CultureInfo.CurrentCulture = lCulture;
            // Up to 1000 frames with a 5 ms sleep each, at least 5 s in all. The loop leaves early
            // once lDone is set.
            for (int i = 0; i < 1000 && !lDone; i++)
            {
                Engine.Frame();
                Thread.Sleep(5);
            }
        }
        Assert.True(lDone);
        // A grid route: 3 km east then 1 km north (a little less on the local flat Earth of the stand-in)
        Assert.InRange(IsochroneInfos.GetRoute(lA, lB).Car_Dist, 3800, 4000);
        Assert.InRange(IsochroneInfos.GetRoute(lB, lA).Car_Dist, 3800, 4000);
        // Three car steps on the return leg show that B to A was fetched in full, not just its
        // distance.
        Assert.Equal(3, IsochroneInfos.GetRoute(lB, lA).getSteps(IsochroneInfos.TypeTransport.Car).Count);
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void ARouteDownloadedBetweenTwoPointsIsFoundWithItsLengthStepsAndPoints()
    {
        Kiosk.Start<EVLAVAN_App>("Isochrones");
        // South-west of every stored place; B ends this route and starts none
        GPSCoords lA = new GPSCoords(990000, 6535000);
        GPSCoords lB = new GPSCoords(992000, 6536000);
        Assert.Null(IsochroneInfos.GetRoute(lA, lB));
        // UpdateRoute takes WGS84 coordinates, so both Lambert 93 points are converted; the route
        // JSON comes from directions.json in the test data.
        IsochroneInfos.UpdateRoute(Conversion.Lambert93ToWGS84(lA), Conversion.Lambert93ToWGS84(lB), SimpleJSON.JSON.Parse(File.ReadAllText(Path.Combine(Kiosk.Data("Isochrones"), "directions.json"))), IsochroneInfos.TypeTransport.Car);
        // The zones around A are looked up first, as the travel-time list does before an itinerary
        Assert.Same(IsochroneInfos.GetIso(cKiosk), IsochroneInfos.GetIso(lA));
        IsochroneInfos.Route lRoute = IsochroneInfos.GetRoute(lA, lB);
        Assert.InRange(lRoute.Car_Dist, 2900, 3000);
        Assert.Equal(3, lRoute.getSteps(IsochroneInfos.TypeTransport.Car).Count);
        Vector3[] lPoints = lRoute.GetTrack(IsochroneInfos.TypeTransport.Car, DataManager.GetInstance().GetNode("/departement/ete/pont")).Points;
        Vector3 lStart = BaseApplication.GetInstance().CoordSystem.GPSToWorld(lA);
        // The stored track has three points. The first must lie within one unit of A's world
        // position on x and z, with height left out.
        Assert.Equal(3, lPoints.Length);
        Assert.InRange(lPoints[0].x - lStart.x, -1, 1);
        Assert.InRange(lPoints[0].z - lStart.z, -1, 1);
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void APlaceFallsInTheSmallestZoneThatHoldsIt()
    {
        Kiosk.Start<EVLAVAN_App>("Isochrones");
        IsochroneModule lModule;
        BaseApplication.GetModule(out lModule);
        List<DataNode> lPlaces = DataManager.GetInstance().GetNode("/departement/ete").Children;
        // Places under /departement/ete are taken in stored order. The first lies in the 2000 m
        // zone and the second in the 5000 m zone, and -1 marks the third as outside every zone.
        Assert.Equal(new[] { 2000, 5000, -1 }, lPlaces.Select(n => lModule.GetSmallestZoneValue(n, ORS.IsochroneRangeType.Distance, ORS.TransportProfile.DrivingCar)));
        // Time zones of 3 and 6 minutes by car
        Assert.Equal(new[] { 180, 360, -1 }, lPlaces.Select(n => lModule.GetSmallestZoneValue(n, ORS.IsochroneRangeType.Time, ORS.TransportProfile.DrivingCar)));
    }

    [Fact]
    public void ZonesAddedAfterAListWasOrderedAreOrderedToo()
    {
        Kiosk.Start<EVLAVAN_App>("Isochrones");
        GPSCoords lOther = new GPSCoords(1030000, 6560000);
        IsochroneInfos.UpdateIso(lOther, SimpleJSON.JSON.Parse(File.ReadAllText(Path.Combine(Kiosk.Data("Isochrones"), "Distances", "iso_driving-car_distance.json"))), IsochroneInfos.TypeTransport.Car, false);
        IsochroneInfos.GetIso(lOther).OrderListByDist(DataManager.GetInstance().GetNode("/departement/ete").Children, IsochroneInfos.TypeTransport.Car);
        // MoveNext drains the ordering enumerator with no frames in between. The test has no
        // assertion and fails only if ordering the zone added after the list throws.
        IEnumerator lOrder = IsochroneInfos.OrderIsochrones();
        while (lOrder.MoveNext())
        {
        }
    }

    [Fact]
    public void LookupsTakeTheNearestStoredPlace()
    {
        Kiosk.Start<EVLAVAN_App>("Isochrones");
        IsochroneInfos.Route lPont = IsochroneInfos.GetRoute(cPont);
        // The first probe is 50 m east and 50 m south of cPont and must return the very same route
        // object. The second is 1900 m east and 900 m north and must not. The zone probe sits 60 m
        // west and 50 m north of cKiosk.
        Assert.Same(lPont, IsochroneInfos.GetRoute(new GPSCoords(1000950, 6544250)));
        Assert.NotSame(lPont, IsochroneInfos.GetRoute(new GPSCoords(1002800, 6545200)));
        Assert.Same(IsochroneInfos.GetIso(cKiosk), IsochroneInfos.GetIso(new GPSCoords(999700, 6543400)));
    }

    // A copy of the test data with one setting changed
    static string DataWith(string pOld, string pNew)
    {
        // Every file under the Isochrones data, at any depth, is copied as text into a fresh
        // temporary folder with each pOld replaced by pNew. The folder path is then passed to
        // Kiosk.Start as the data root.
        string lData = Directory.CreateTempSubdirectory().FullName;
        foreach (string lFile in Directory.GetFiles(Kiosk.Data("Isochrones"), "*", SearchOption.AllDirectories))
        {
            string lCopy = Path.Combine(lData, Path.GetRelativePath(Kiosk.Data("Isochrones"), lFile));
            Directory.CreateDirectory(Path.GetDirectoryName(lCopy));
            File.WriteAllText(lCopy, File.ReadAllText(lFile).Replace(pOld, pNew));
        }
        return lData;
    }

    [Fact]
    public void APageOfPlacesWithNoPositionListsThemWithoutBands()
    {
        Kiosk.Start<EVLAVAN_App>(DataWith("\"SUMMER\"", "\"WINTER\""));
        Kiosk.Click(cOffices + "Office");
        string lScreen = Kiosk.Screen();
        Assert.Contains("Text text \"Le refuge\"", lScreen);
        // With the replaced value, the Office page lists Le refuge directly and shows no car band
        // labels.
        Assert.DoesNotContain("en voiture", lScreen);
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void BandLabelsSpeakTheKioskLanguage()
    {
        Kiosk.Start<EVLAVAN_App>(DataWith("\"language\": \"fr\"", "\"language\": \"en\""));
        IsochroneInfos.Isochrone lIso = IsochroneInfos.GetIso(cKiosk);
        // The value 2000 selects the 2 km zone, and the cycling transport gives the bike wording
        // in English.
        Assert.Equal("Less than 2km by bike", lIso.ToString(IsochroneInfos.TypeTransport.Cycle, 2000));
        // Outside every zone: beyond the largest zone
        Assert.Equal("More than 5km by car", lIso.ToString(IsochroneInfos.TypeTransport.Car, -1));
        // The two extra arguments give the time wording. Here -1 names the largest time zone, 360
        // s, shown as 6 min.
        Assert.Equal("More than 6 min by car", lIso.ToString(IsochroneInfos.TypeTransport.Car, -1, false, true));
    }
}
