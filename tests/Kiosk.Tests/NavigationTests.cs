/*
 * Walks the menu from the home office: a page opened from the grid with its crumb, the back and
 * home buttons, the sort order of child tiles, a url whose node has no menu of its own, and back
 * from first-level pages landing home. The path constants are public and are reused by FoldTests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class NavigationTests
{
    public const string Menu = "EVLAVANCanvas(Clone)/EVLAVANMenuManager/Menu/";
    public const string Office = "EVLAVANCanvas(Clone)/EVLAVANMenuManager/Home/FirstMenu/Viewport/Content/Ici";
    public const string Grid = Menu + "Tabs/Panel/DynamicZone/ScrollView_DynamicPart/EVLAVAN_GridSelectorMenuList(Clone)";
    /// <summary>
    /// Followed by a number, picks the n-th tile counted from 1: with D2 and D1 shown, #2 is D1.
    /// </summary>
    public const string Tile = Grid + "/EVLAVAN_GridSelectorMenuItem(Clone)#";
    const string Crumbs = Menu + "Tabs/Panel/BreadcrumbZone/";

    static string[] Tiles()
    {
        // Reads the Text of each tile in child order, so the array follows the displayed order.
        return Engine.Find(Grid).GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
    }

    static void Open(string pUrl)
    {
        // Navigates by url without a tap, then runs a second of frames before the tiles are read.
        BaseApplication.GetInstance().MenuMgr.NavigateTo(pUrl);
        Engine.Run(1f);
    }

    [Fact]
    public void OpensAPageWithItsCrumbThenGoesBackAndHome()
    {
        Kiosk.Start<EVLAVAN_App>("Valley");
        Kiosk.Click(Office);
        Assert.Equal(new[] { "D", "F", "S" }, Tiles());
        // While only the season grid is open, the crumb zone holds no icon crumb.
        Assert.Null(Engine.Find(Crumbs + "EVLAVAN_IconBreadcrumb(Clone)"));

        // the menu slid away: opening a page brings it back
        Kiosk.Click(Menu + "ShowHide");
        Kiosk.Click(Tile + "1");
        // An x of 0 on ShowHide's parent means the menu is back in place.
        Assert.Equal(0, Engine.Find(Menu + "ShowHide").transform.parent.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal("/departement/ete/d", BaseApplication.GetInstance().MenuMgr.CurrentUrl);
        // A separator, then an icon crumb labelled D, sit in the crumb zone ahead of the dynamic
        // zone.
        Assert.Matches("BreadcrumbZone\\s+Separator[^\\n]*\\s+EVLAVAN_IconBreadcrumb\\(Clone\\) button[\\s\\S]*Text text \"D\"[\\s\\S]*DynamicZone", Kiosk.Screen());
        Assert.Equal(new[] { "D2", "D1" }, Tiles());

        Kiosk.Click(Menu + "Header/NavigationButtons/BackButton");
        Assert.Equal(new[] { "D", "F", "S" }, Tiles());
        Assert.Null(Engine.Find(Crumbs + "EVLAVAN_IconBreadcrumb(Clone)"));

        Kiosk.Click(Menu + "Header/NavigationButtons/HomeButton");
        Assert.StartsWith("EVLAVANCanvas(Clone)\n  EVLAVANMenuManager\n    Home", Kiosk.Screen());
        Assert.DoesNotContain("Header", Kiosk.Screen());
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void KeyOrderSortsByDurationElseByNumberElseByText()
    {
        Kiosk.Start<EVLAVAN_App>("Valley");
        Open("/departement/ete/d");
        Assert.Equal(new[] { "D2", "D1" }, Tiles());  // 45min, 1h
        Open("/departement/ete/f");
        Assert.Equal(new[] { "F2", "F1" }, Tiles());  // 9, 10
        Open("/departement/ete/s");
        Assert.Equal(new[] { "S2", "S1" }, Tiles());  // "a", "b"
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void ANodeWithoutItsOwnMenuOpensItsParentsWithItselfSelected()
    {
        Kiosk.Start<EVLAVAN_App>("Valley");
        Open("/departement/ete/d/d1");  // the first page: no menu is current yet

        Assert.Equal(new[] { "D2", "D1" }, Tiles());
        // Black marks an unselected tile and red the selected one, here D1.
        Assert.Equal(Color.black, Engine.Find(Tile + "1").GetComponent<Image>().color);
        Assert.Equal(new Color(1, 0, 0), Engine.Find(Tile + "2").GetComponent<Image>().color);

        // f1 is a point: the 3D objects of its parent's page show, its sibling's too
        Open("/departement/ete/f/f1");
        Assert.Equal(new[] { "F2", "F1" }, Tiles());
        // A missing f2 gives null, which Assert.True also fails.
        Assert.True(Engine.Find("f2")?.activeSelf);
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void BackFromAFirstLevelPageLandsHome()
    {
        Kiosk.Start<EVLAVAN_App>("Valley");
        Open("/a");
        Kiosk.Click(Menu + "Header/NavigationButtons/BackButton");

        // The parent of /a is the root, so back goes to "/", the home screen with its office list.
        Assert.Equal("/", BaseApplication.GetInstance().MenuMgr.CurrentUrl);
        Assert.Contains("Ici button", Kiosk.Screen());

        // the season page's parent, the department, is no page: home too
        Kiosk.Click(Office);
        Kiosk.Click(Menu + "Header/NavigationButtons/BackButton");
        Assert.Equal("/", BaseApplication.GetInstance().MenuMgr.CurrentUrl);
        Assert.Contains("Ici button", Kiosk.Screen());
        Kiosk.AssertNoErrors();
    }
}
