/*
 * Drives the menu's wrap arrow, which either folds the crumb bar into a drop-down list of the
 * page's siblings or folds the grid. Each case checks that the menu width goes from 1000 to 250
 * and back, through a second tap on the arrow or through choosing an entry of the list.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class FoldTests
{
    const string Menu = NavigationTests.Menu;
    const string Folded = Menu + "Tabs/Panel/BreadcrumbZone/EVLAVAN_WrappedArianne(Clone)";

    static float MenuWidth()
    {
        // Menu ends with a slash so child paths can be appended; Find takes the path without it.
        return Engine.Find(Menu.TrimEnd('/')).GetComponent<RectTransform>().sizeDelta.x;
    }

    [Fact]
    public void FoldsTheCrumbBarIntoItsSiblingsAndAnEntryOpensAndUnfolds()
    {
        Kiosk.Start<EVLAVAN_App>("Valley");
        RectTransform lArrow = Engine.Find(Menu + "WrapArrow").GetComponent<RectTransform>();
        Kiosk.Click(NavigationTests.Office);
        Assert.Equal(new Vector2(0, -50), lArrow.anchoredPosition);  // 1 s after the menu first showed
        Kiosk.Click(NavigationTests.Tile + "1");
        Kiosk.Click(NavigationTests.Tile + "2");  // D1, a page of the crumb bar EVLAVAN_Arianne
        Assert.Equal(new Vector2(0, 465), lArrow.anchoredPosition);

        Kiosk.Click(Menu + "WrapArrow");
        Assert.Equal(250, MenuWidth());
        // The folded list shows one Item clone per sibling, D1 first, then D2.
        Assert.Matches("Item\\(Clone\\) button[^\\n]*\\n.*\\n.*\\n\\s+Text text \"D1\"[\\s\\S]*Text text \"D2\"", Kiosk.Screen());
        Vector3[] lList = new Vector3[4], lZone = new Vector3[4];
        Engine.Find(Folded).GetComponent<RectTransform>().GetWorldCorners(lList);
        Engine.Find(Menu + "Tabs/Panel/BreadcrumbZone").GetComponent<RectTransform>().GetWorldCorners(lZone);
        Assert.Equal(lZone[1], lList[1]);  // drops from the zone's top-left
        Assert.InRange(lList[0].y, 0, lList[1].y);  // its bottom on screen

        // #2 picks the second same-named Item clone, D2; choosing it opens its page, removes the
        // list and unfolds the menu.
        Kiosk.Click(Folded + "/Scroll/Viewport/Content/Item(Clone)#2");
        Assert.Equal("/departement/ete/d/d2", BaseApplication.GetInstance().MenuMgr.CurrentUrl);
        Assert.Null(Engine.Find(Folded));
        Assert.Equal(1000, MenuWidth());
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void TheArrowOnAFoldedGridUnfoldsIt()
    {
        Kiosk.Start<EVLAVAN_App>("Valley");
        Kiosk.Click(NavigationTests.Office, 2.5f);
        RectTransform lGrid = Engine.Find(NavigationTests.Grid).GetComponent<RectTransform>();

        Kiosk.Click(Menu + "WrapArrow");
        // Folding the grid narrows it to the menu's 250 width and keeps its 930 height.
        Assert.Equal(new Vector2(250, 930), lGrid.sizeDelta);
        Assert.Equal(250, MenuWidth());

        Kiosk.Click(Menu + "WrapArrow");
        Assert.Equal(new Vector2(1000, 930), lGrid.sizeDelta);
        Assert.Equal(1000, MenuWidth());
        Kiosk.AssertNoErrors();
    }
}
