/*
 * Drives the hike simulation through the kiosk screens. StartOnHike opens a hike's sheet from the
 * Office menu and presses Demarrer. Each test then reads the slider labels, the walker's position
 * or the camera to check play, pause, stop, speed, dragging and scaling. Label and Drag find their
 * objects by paths under the profile panel, so they only work once StartOnHike has shown it.
 * Screen.width is shared state: one test changes it and puts it back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class SimulationTests
{
    /// <summary>
    /// Root path of the profile panel. cButtons and every Slider lookup are built from it, and the
    /// scaling test trims the trailing slash to find the panel itself.
    /// </summary>
    const string cProfile = "EVLAVANCanvas(Clone)/DPT_ProfilElevation(Clone)/";
    const string cButtons = cProfile + "SimuMenu/Buttons/";

    // Ouvre la fiche de la randonnée (son profil s'affiche) et lance la simulation
    static SimulationModule StartOnHike(string pName = "La crête")
    {
        Kiosk.Start<EVLAVAN_App>("Simulation");
        Kiosk.Click("EVLAVANCanvas(Clone)/EVLAVANMenuManager/Home/FirstMenu/Viewport/Content/Office");
        // First throws if no Text in the main canvas carries exactly this name, so an unknown hike
        // fails here; the tap then goes to the text's parent object.
        Text lItem = BaseApplication.GetInstance().MainCanvas.GetComponentsInChildren<Text>().First(t => t.text == pName);
        Assert.True(Finger.Click(lItem.transform.parent.gameObject));
        Engine.Run(2f);
        // The start buttons live under the profile panel, so the chart must be on screen before
        // Demarrer is pressed.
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
        // The distance is read while the finger is still down, so it reflects the dragged
        // position; each Frame lets the scene update once between press, drag and release.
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
        // Uses == rather than Assert.Null because a destroyed Unity object compares equal to null
        // even though the reference itself is not null.
        Assert.True(lModule.walker == null);
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void OnANarrowerScreenTheProfileAndSliderAreScaledDown()
    {
        Screen.width = 1280;
        try
        {
            StartOnHike();
            // The panel must be scaled by screen width over 1920, here 1280 / 1920 = 0.6667,
            // checked to four decimals.
            Assert.Equal(1280 / 1920f, Engine.Find(cProfile.TrimEnd('/')).transform.localScale.x, 4);
            var lCorners = new Vector3[4];
            Engine.Find(cProfile + "Slider").GetComponent<RectTransform>().GetWorldCorners(lCorners);
            // GetWorldCorners puts bottom-left at index 0 and top-right at 2, so a positive
            // difference means the slider still has width after scaling.
            Assert.True(lCorners[2].x - lCorners[0].x > 0);
        }
        finally
        {
            // Screen.width is static, so it is restored even when an assertion fails, which leaves
            // later tests at 1920.
            Screen.width = 1920;
        }
    }

    [Fact]
    public void OnePointHikeShowsNoProfile()
    {
        Kiosk.Start<EVLAVAN_App>("Simulation");
        Kiosk.Click("EVLAVANCanvas(Clone)/EVLAVANMenuManager/Home/FirstMenu/Viewport/Content/Office");
        Text lItem = BaseApplication.GetInstance().MainCanvas.GetComponentsInChildren<Text>().First(t => t.text == "Le sommet");
        Assert.True(Finger.Click(lItem.transform.parent.gameObject));
        Engine.Run(2f);
        // Unlike StartOnHike, this test expects a one-point hike to leave the chart off the
        // screen.
        Assert.DoesNotContain("BackgroundSmartChart", Kiosk.Screen());
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void CameraStartsBehindTheWalkerLookingAlongTheTrack()
    {
        SimulationModule lModule = StartOnHike();
        Vector3[] lPoints = ((Track)DataManager.GetInstance().GetNode("/departement/ete/crete").MapObject).Points;
        Transform lCamera = BaseApplication.GetInstance().CameraMgr.transform;
        // A positive dot product with the first segment means the walker lies ahead of the camera
        // along the track. The second check uses the camera's local z axis and confirms that it
        // faces the same way.
        Assert.True(Vector3.Dot(lModule.walker.position - lCamera.position, lPoints[1] - lPoints[0]) > 0);
        Assert.True(Vector3.Dot(lCamera.rotation * new Vector3(0, 0, 1), lPoints[1] - lPoints[0]) > 0);
    }

    [Fact]
    public void SpeedButtonCyclesBackToOneAfterSixteen()
    {
        StartOnHike();
        GameObject lSpeed = Engine.Find(cButtons + "Speed/SpeedButton");
        Assert.Equal("x 1", lSpeed.GetComponentInChildren<Text>().text);
        // Each tap doubles the factor from 1 up to 16, and the fifth tap wraps back to 1.
        foreach (string lExpected in new[] { "x 2", "x 4", "x 8", "x 16", "x 1" })
        {
            Kiosk.Click(cButtons + "Speed/SpeedButton", 0.1f);
            Assert.Equal(lExpected, lSpeed.GetComponentInChildren<Text>().text);
        }
    }

    [Fact]
    public void DragPutsTheWalkerWhereTheSliderSaysAndShowsTheDistanceCovered()
    {
        // Le balcon suit une courbe de niveau du relief : deux segments à plat de 1414 m
        SimulationModule lModule = StartOnHike("Le balcon");
        Kiosk.Click(cButtons + "Pause");
        var lPoints = ((Track)DataManager.GetInstance().GetNode("/departement/ete/balcon").MapObject).Points;
        // Two segments of 1414 m make 2828 m, shown as 2.8 on the chart's X6 label. The chart
        // writes km and the slider writes Km, so both strings must be matched exactly.
        Assert.Equal("2.8 km", Engine.Find(cProfile + "BackgroundSmartChart/X6").GetComponent<Text>().text);

        // Half the slider is 1414 m, exactly the end of the first segment, so the walker must
        // stand on the middle point; the full slider puts it on the last point.
        Assert.Equal("1.4 Km", Drag(0.5f));
        Assert.True(Vector3.Distance(lPoints[1], lModule.walker.position) < 0.01f);
        Assert.Equal("2.8 Km", Drag(1f));
        Assert.True(Vector3.Distance(lPoints[2], lModule.walker.position) < 0.01f);
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void AtTheEndOfTheTrackTheAltitudeIsTheLastPoints()
    {
        // Le relief est linéaire autour du dernier point de la crête : 800 + 138,5 / 255 x 2000 m
        StartOnHike();
        Kiosk.Click(cButtons + "Pause");
        Drag(1f);
        // At the end of the slider the walker stands on the last point, where 1886.27 m is shown
        // as 1886m.
        Assert.Equal("1886m", Label("Altitude"));
    }
}
