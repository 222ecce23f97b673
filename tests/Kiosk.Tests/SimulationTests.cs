using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class SimulationTests
{
    const string cProfile = "EVLAVANCanvas(Clone)/DPT_ProfilElevation(Clone)/";
    const string cButtons = cProfile + "SimuMenu/Buttons/";

    // Ouvre la fiche de la randonnée (son profil s'affiche) et lance la simulation
    static SimulationModule StartOnHike()
    {
        Kiosk.Start<EVLAVAN_App>("Simulation");
        Kiosk.Click("EVLAVANCanvas(Clone)/EVLAVANMenuManager/Home/FirstMenu/Viewport/Content/Office");
        Text lItem = BaseApplication.GetInstance().MainCanvas.GetComponentsInChildren<Text>().First(t => t.text == "La crête");
        Assert.True(Finger.Click(lItem.transform.parent.gameObject));
        Engine.Run(2f);
        Assert.Contains("BackgroundSmartChart", Kiosk.Screen());
        Kiosk.Click(cButtons + "Demarrer");
        BaseApplication.GetModule(out SimulationModule lModule);
        return lModule;
    }

    static string Label(string pName)
    {
        return Engine.Find(cProfile + "Slider/" + pName).GetComponent<Text>().text;
    }

    // Comme un doigt : appui, glissé jusqu'à la valeur, lecture, relâchement
    static string Drag(float pValue)
    {
        GameObject lSlider = Engine.Find(cProfile + "Slider");
        Assert.True(Finger.Press(lSlider));
        Engine.Frame();
        Assert.True(Finger.Drag(lSlider, pValue));
        Engine.Frame();
        string lDistance = Label("Distance");
        Finger.Release(lSlider);
        Engine.Frame();
        return lDistance;
    }

    [Fact]
    public void WalkerRunsPausesAndStops()
    {
        SimulationModule lModule = StartOnHike();
        Vector3 lStart = lModule.walker.position;
        string lAltitude = Label("Altitude");
        string lDistance = Label("Distance");
        Engine.Run(5f);
        Assert.NotEqual(lDistance, Label("Distance"));
        Assert.NotEqual(lAltitude, Label("Altitude"));
        Assert.True(Vector3.Distance(lStart, lModule.walker.position) > 300);

        Kiosk.Click(cButtons + "Pause");
        Vector3 lPaused = lModule.walker.position;
        lDistance = Label("Distance");
        Engine.Run(2f);
        Assert.Equal(lPaused, lModule.walker.position);
        Assert.Equal(lDistance, Label("Distance"));

        Kiosk.Click(cButtons + "Reprendre", 2f);
        Assert.NotEqual(lDistance, Label("Distance"));

        Kiosk.Click(cButtons + "Arreter");
        Assert.DoesNotContain("Slider", Kiosk.Screen());
        Assert.Contains("Demarrer", Kiosk.Screen());
        Assert.Equal("0.0 Km", Label("Distance"));
        Assert.Equal(lAltitude, Label("Altitude"));
        Assert.True(lModule.walker == null);
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void OnePointHikeShowsNoProfile()
    {
        Kiosk.Start<EVLAVAN_App>("Simulation");
        Kiosk.Click("EVLAVANCanvas(Clone)/EVLAVANMenuManager/Home/FirstMenu/Viewport/Content/Office");
        Text lItem = BaseApplication.GetInstance().MainCanvas.GetComponentsInChildren<Text>().First(t => t.text == "Le sommet");
        Assert.True(Finger.Click(lItem.transform.parent.gameObject));
        Engine.Run(2f);
        Assert.DoesNotContain("BackgroundSmartChart", Kiosk.Screen());
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void CameraStartsBehindTheWalkerLookingAlongTheTrack()
    {
        SimulationModule lModule = StartOnHike();
        Vector3[] lPoints = ((Track)DataManager.GetInstance().GetNode("/departement/ete/crete").MapObject).Points;
        Transform lCamera = BaseApplication.GetInstance().CameraMgr.transform;
        Assert.True(Vector3.Dot(lModule.walker.position - lCamera.position, lPoints[1] - lPoints[0]) > 0);
        Assert.True(Vector3.Dot(lCamera.rotation * new Vector3(0, 0, 1), lPoints[1] - lPoints[0]) > 0);
    }

    [Fact]
    public void SpeedButtonCyclesBackToOneAfterSixteen()
    {
        StartOnHike();
        GameObject lSpeed = Engine.Find(cButtons + "Speed/SpeedButton");
        Assert.Equal("x 1", lSpeed.GetComponentInChildren<Text>().text);
        foreach (string lExpected in new[] { "x 2", "x 4", "x 8", "x 16", "x 1" })
        {
            Kiosk.Click(cButtons + "Speed/SpeedButton", 0.1f);
            Assert.Equal(lExpected, lSpeed.GetComponentInChildren<Text>().text);
        }
    }

    [Fact]
    public void DragAndProgressStayOnTheTrackWhoseLengthIsTheProfiles()
    {
        SimulationModule lModule = StartOnHike();
        Kiosk.Click(cButtons + "Pause");
        Track lTrack = (Track)DataManager.GetInstance().GetNode("/departement/ete/crete").MapObject;
        TrackUtils lUtils = new TrackUtils(lTrack.Points);
        string lLength = lTrack.Distance.ToString("0.0") + " Km";

        // Le profil s'étend sur la longueur de la trace
        string lProfileEnd = Engine.Find(cProfile + "BackgroundSmartChart/X6").GetComponent<Text>().text;
        Assert.Equal(lTrack.Distance.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + " km", lProfileEnd);

        Assert.Equal((lTrack.Distance / 2).ToString("0.0") + " Km", Drag(0.5f));
        Assert.True(Vector3.Distance(lUtils.GetPosOnTrack(0.5f, out _), lModule.walker.position) < 0.01f);
        Assert.Equal(lLength, Drag(1f));

        // La progression est bornée à 0..1
        lModule.SetProgression(1.5f);
        Engine.Frame();
        Assert.Equal(lLength, Label("Distance"));
        Assert.True(Vector3.Distance(lTrack.Points.Last(), lModule.walker.position) < 0.01f);
        lModule.SetProgression(-1f);
        Engine.Frame();
        Assert.Equal("0.0 Km", Label("Distance"));
        Assert.True(Vector3.Distance(lTrack.Points[0], lModule.walker.position) < 0.01f);
        Kiosk.AssertNoErrors();
    }
}
