using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The paged, metro and TGV pages of the summer grid, opened as a visitor does: an office, then a tile.
/// </summary>
public class PagedMetroTGVMenusTests
{
    const string Zone = "EVLAVANCanvas(Clone)/EVLAVANMenuManager/Menu/Tabs/Panel/DynamicZone/ScrollView_DynamicPart/";
    const string Paged = Zone + "EVLAVAN_PagedMenu(Clone)/";
    const string Metro = Zone + "EVLAVAN_MetroMenu(Clone)/";

    /// <summary>
    /// Starts on the test data, chooses an office (which leads to the summer grid) and opens its n-th tile.
    /// With no office: the Slope data (no offices, 50 places on a slope around the kiosk), through the start button.
    /// </summary>
    static void Open(int pTile, string pOffice = "Near")
    {
        Kiosk.Start<EVLAVAN_App>(pOffice == null ? "Slope" : "Menus6");
        Kiosk.Click("EVLAVANCanvas(Clone)/EVLAVANMenuManager/Home/" + (pOffice == null ? "Start" : "FirstMenu/Viewport/Content/" + pOffice));
        Kiosk.Click(Zone + "EVLAVAN_GridSelectorMenuList(Clone)/EVLAVAN_GridSelectorMenuItem(Clone)#" + pTile);
    }

    static string[] PagedItems()
    {
        return Engine.Find(Paged + "Grid").GetComponentsInChildren<EVLAVAN_PagedMenuItem>().Select(i => i.CurrentData.Id).ToArray();
    }

    static string[] SelectedPages()
    {
        return Engine.Find(Paged + "Pages").GetComponentsInChildren<Button>().Where(b => !b.interactable).Select(b => b.GetComponentInChildren<Text>().text).ToArray();
    }

    static string Url()
    {
        return BaseApplication.GetInstance().MenuMgr.CurrentUrl;
    }

    [Fact]
    public void PagedMenuShowsAPageOfItemsChangesPageAndViewAndOpensAnItem()
    {
        Open(1);
        Assert.Equal(4, PagedItems().Length);
        // Title and image from the content (the image from the local media cache).
        Assert.Contains("text \"P0\"", Kiosk.Screen());
        Assert.Contains("raw=p0.png", Kiosk.Screen());
        // The 8 x 8 image covers its 220 x 143 mask.
        Assert.Equal(new Vector2(220, 220), Engine.Find(Paged + "Grid/EVLAVAN_PagedMenuItem(Clone)/Mosaic/Background/Mask/MainImage").GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(3, Engine.Find(Paged + "Pages").transform.childCount);

        Kiosk.Click(Paged + "Pages/Page(Clone)#2");
        Assert.Equal(new[] { "p8", "p9", "p10" }, PagedItems());

        Kiosk.Click(Paged + "Switch");
        Assert.Contains("text \"Mosaïque\"", Kiosk.Screen());
        Assert.True(Engine.Find(Paged + "Grid/EVLAVAN_PagedMenuItem(Clone)/List").activeSelf);

        Kiosk.Click(Paged + "Grid/EVLAVAN_PagedMenuItem(Clone)");
        Assert.Equal("/departement/ete/paged/p0", Url());
        Kiosk.AssertNoErrors();
    }

    /// <summary>
    /// With no office, from "you are here": on the Slope data pn is (n + 1) x 100 m away, uphill for an even n, downhill
    /// for an odd one, so an order measured from the kiosk under the ground would put the downhill places first.
    /// </summary>
    [Theory]
    [InlineData("Near", new[] { "p0", "p1", "p2", "p3" })]
    [InlineData("Far", new[] { "p10", "p9", "p8", "p7" })]
    [InlineData(null, new[] { "p0", "p1", "p2", "p3" })]
    public void PagedMenuListsNearestFirstFromTheChosenOfficeOrTheKiosk(string pOffice, string[] pFirst)
    {
        Open(1, pOffice);
        Assert.Equal(pFirst, PagedItems());
    }

    [Fact]
    public void ViewSwitchFromALaterPageOpensTheFirstPageOfTheOtherView()
    {
        Open(1, null);
        Kiosk.Click(Paged + "Switch");
        Kiosk.Click(Paged + "Pages/Page(Clone)#4");
        Assert.Equal("p40", PagedItems()[0]);

        // From the fifth list page to the first mosaic page, whose button alone is selected.
        Kiosk.Click(Paged + "Switch");
        Assert.Equal(new[] { "p0", "p1", "p2", "p3" }, PagedItems());
        Assert.Equal(new[] { "1" }, SelectedPages());
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void PageButtonsOpenTheirPageAfterTwoViewSwitches()
    {
        // 11 places: the first switch selects the first page button, which the second one clones.
        Open(1);
        Kiosk.Click(Paged + "Switch");
        Kiosk.Click(Paged + "Switch");
        Kiosk.Click(Paged + "Pages/Page(Clone)");
        Assert.Equal(new[] { "p4", "p5", "p6", "p7" }, PagedItems());
    }

    [Fact]
    public void LastPageButtonOpensThePageItNames()
    {
        // 50 places, 4 a page: 13 pages, the last slot names the last one.
        Open(1, null);
        Assert.Equal("13", Engine.Find(Paged + "Pages/Page(Clone)#10").GetComponentInChildren<Text>().text);
        Kiosk.Click(Paged + "Pages/Page(Clone)#10");
        Assert.Equal(new[] { "p48", "p49" }, PagedItems());
    }

    [Fact]
    public void MetroTilesOpenAndCloseTheirSubmenuAndNavigate()
    {
        Open(2);
        Assert.Contains("text \"A\"", Kiosk.Screen());
        RectTransform lE = Engine.Find(Metro + "EVLAVAN_MetroMenuItem(Clone)#5").GetComponent<RectTransform>();
        float lClosedY = lE.localPosition.y;

        // A opens its submenu under itself and the tile below makes room; a second tap closes it.
        Kiosk.Click(Metro + "EVLAVAN_MetroMenuItem(Clone)");
        GameObject lSub = Engine.Find(Metro + "EVLAVAN_MetroMenuItem(Clone)/EVLAVAN_MetroSubMenuItem(Clone)");
        Assert.Contains("text \"A1\"", Kiosk.Screen());
        Assert.Equal(1f, lSub.GetComponent<Image>().color.a);
        Assert.True(lE.localPosition.y < lClosedY);
        Kiosk.Click(Metro + "EVLAVAN_MetroMenuItem(Clone)");
        Assert.Equal(0f, lSub.GetComponent<Image>().color.a);
        Assert.False(lSub.GetComponent<Button>().interactable);
        Assert.Equal(lClosedY, lE.localPosition.y);

        Kiosk.Click(Metro + "EVLAVAN_MetroMenuItem(Clone)");
        Kiosk.Click(Metro + "EVLAVAN_MetroMenuItem(Clone)/EVLAVAN_MetroSubMenuItem(Clone)");
        Assert.Equal("/departement/ete/metro/a/a1", Url());

        // A tile without a submenu opens its page.
        Open(2);
        Kiosk.Click(Metro + "EVLAVAN_MetroMenuItem(Clone)#2");
        Assert.Equal("/departement/ete/metro/b", Url());
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void MetroGridPlacesLongTilesForTheRicherItemsAndFillsRowsFirst()
    {
        Open(2);
        RectTransform[] lTiles = Engine.Find(Zone + "EVLAVAN_MetroMenu(Clone)").GetComponentsInChildren<EVLAVAN_MetroMenuItem>().Select(t => t.RectTr).ToArray();
        float lStep = (lTiles[0].sizeDelta.x + 10) / 4;

        // a, c, e have children (more than the average): 4 x 2 cells; b and d: 2 x 2. 12 columns.
        (int, int, int, int)[] lCells = lTiles.Select(t => (Mathf.RoundToInt((t.localPosition.x - 10) / lStep), Mathf.RoundToInt(-(t.localPosition.y + 10) / lStep),
            Mathf.RoundToInt((t.sizeDelta.x + 10) / lStep), Mathf.RoundToInt((t.sizeDelta.y + 10) / lStep))).ToArray();
        Assert.Equal(new[] { (0, 0, 4, 2), (4, 0, 2, 2), (6, 0, 4, 2), (10, 0, 2, 2), (0, 2, 4, 2) }, lCells);
    }

    [Fact]
    public void TGVMenuShowsItsItemsAndOpensOne()
    {
        Open(3);
        Assert.Contains("text \"T1\"", Kiosk.Screen());
        Kiosk.Click(Zone + "EVLAVAN_TGVMenu(Clone)/T2");
        Assert.Equal("/departement/ete/tgv/t2", Url());
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void TGVSizesShrinkUntilEveryItemFits()
    {
        // Two items of 3 x 3 cells do not fit the 5 x 4 grid: both shrink to 2 x 2 (cells of 180, spacing 5, padding 20).
        Open(3);
        RectTransform lT1 = Engine.Find(Zone + "EVLAVAN_TGVMenu(Clone)/T1").GetComponent<RectTransform>();
        RectTransform lT2 = Engine.Find(Zone + "EVLAVAN_TGVMenu(Clone)/T2").GetComponent<RectTransform>();
        Assert.Equal(new Vector2(365, 365), lT1.sizeDelta);
        Assert.Equal(new Vector2(365, 365), lT2.sizeDelta);
        Assert.Equal(new Vector2(20, -20), (Vector2)lT1.anchoredPosition3D);
        Assert.Equal(new Vector2(390, -20), (Vector2)lT2.anchoredPosition3D);
    }

    [Fact]
    public void TGVPlacesTheItemsThatFitWhenThereAreMoreThanCells()
    {
        // 21 items of 3 x 3 cells on the 20 cells: all shrink to one cell and the grid fills row by row.
        Open(4);
        RectTransform[] lTiles = Engine.Find(Zone + "EVLAVAN_TGVMenu(Clone)").GetComponentsInChildren<EVLAVAN_TGVMenuItem>().Select(t => t.GetComponent<RectTransform>()).ToArray();
        Assert.Equal(new Vector2(180, 180), lTiles[19].sizeDelta);
        Assert.Equal(new Vector2(760, -575), (Vector2)lTiles[19].anchoredPosition3D);
        Kiosk.AssertNoErrors();
    }
}
