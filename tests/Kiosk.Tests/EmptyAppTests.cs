/*
 * Starts the empty app on a data folder without offices and checks the main canvas it builds, its
 * menu manager type, and that a navigation shows in the engine log.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EmptyAppTests
{
    [Fact]
    public void StartsWithItsCanvasAndLogsNavigation()
    {
        EmptyApp lApp = Kiosk.Start<EmptyApp>("NoOffices");

        Canvas lCanvas = BaseApplication.GetInstance().MainCanvas;
        Assert.Equal("Empty", lCanvas.name);
        Assert.Equal(RenderMode.ScreenSpaceOverlay, lCanvas.renderMode);
        Assert.NotNull(lCanvas.GetComponent<EventSystem>());
        Assert.NotNull(lCanvas.GetComponent<StandaloneInputModule>());
        Assert.IsType<EmptyMenuManager>(lApp.MenuMgr);

        lApp.MenuMgr.NavigateTo("/offices");
        // Contains on the log collection matches a whole entry, not a substring.
        Assert.Contains("Navigate to : /offices", Engine.Logs);
    }
}
