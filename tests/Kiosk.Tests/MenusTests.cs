using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using TMPro;
using Xunit;

/// <summary>
/// Issue 6: the paged, metro and TGV pages, opened from the summer grid.
/// </summary>
public class MenusTests
{
    const string cMenu = "EVLAVANCanvas(Clone)/EVLAVANMenuManager/Menu/Tabs/Panel/DynamicZone/ScrollView_DynamicPart/";
    const string cPaged = cMenu + "EVLAVAN_PagedMenu(Clone)/";

    // Ouvre l'application, choisit l'office puis la tuile de la grille d'été de ce nom
    static void Open(string pOffice, string pTile)
    {
        Kiosk.Start<EVLAVAN_App>("Menus");
        Kiosk.Click("EVLAVANCanvas(Clone)/EVLAVANMenuManager/Home/FirstMenu/Viewport/Content/" + pOffice);
        TapText(cMenu + "EVLAVAN_GridSelectorMenuList(Clone)", pTile);
    }

    // Tape sur le bouton qui porte le texte pText sous pRoot
    static void TapText(string pRoot, string pText)
    {
        Graphic lText = Engine.Find(pRoot).GetComponentsInChildren<Graphic>()
            .First(g => g.gameObject.activeInHierarchy && (g is Text t && t.text == pText || g is TMP_Text m && m.text == pText));
        Transform lButton = lText.transform;
        while (lButton.GetComponent<Button>() == null)
        {
            lButton = lButton.parent;
        }
        Assert.True(Finger.Click(lButton.gameObject));
        Engine.Run(1f);
    }

    // Les titres des éléments affichés par le menu paginé, dans l'ordre
    static string[] PagedTitles()
    {
        return Engine.Find(cPaged + "Grid").GetComponentsInChildren<TMP_Text>().Where(t => t.name == "Title" && t.gameObject.activeInHierarchy)
            .Select(t => t.text).ToArray();
    }

    static string CurrentUrl()
    {
        return BaseApplication.GetInstance().MenuMgr.CurrentUrl;
    }

    [Fact]
    public void PagedMenuShowsItsItemsChangesPageAndViewAndOpensAnItem()
    {
        Open("Ici", "Lieux");
        string lScreen = Kiosk.Screen();
        Assert.Equal(8, PagedTitles().Length);
        // Le premier média de Lieu 1 vient du cache local, les autres prennent l'image du style
        Assert.Contains("MainImage raw=photo.png #FFFFFFFF\n" + new string(' ', 24) + "SubImage image=none #FFFFFFFF\n"
            + new string(' ', 24) + "Title text \"Lieu 1\" #FFFFFFFF\n" + new string(' ', 24) + "SubTitle text \"Bourg\"", lScreen);
        Assert.Contains("MainImage raw=tile #FFFFFFFF\n" + new string(' ', 24) + "SubImage image=none #FFFFFFFF\n"
            + new string(' ', 24) + "Title text \"Lieu 4\"", lScreen);
        Assert.Contains("Switch image=none #FFFFFFFF button\n" + new string(' ', 18) + "Icon image=tile", lScreen);

        TapText(cPaged + "Pages", "2");
        Assert.Equal(new[] { "Lieu 9", "Lieu 10", "Lieu 11", "Lieu 12", "Lieu 13", "Lieu 14", "Lieu 15", "Lieu 16" }, PagedTitles());
        Assert.Contains("Page(Clone) image=none #FF0000FF button disabled\n" + new string(' ', 20) + "Text text \"2\"", Kiosk.Screen());

        Kiosk.Click(cPaged + "Switch");
        Assert.Equal("Mosaïque", Engine.Find(cPaged + "Switch/Text").GetComponent<Text>().text);
        Assert.Equal(20, PagedTitles().Length);
        Assert.Equal(new Vector2(180, 75), Engine.Find(cPaged + "Grid").GetComponent<GridLayoutGroup>().cellSize);

        TapText(cPaged + "Grid", "Lieu 1");
        Assert.Equal("/departement/ete/lieux/p1", CurrentUrl());
        Kiosk.AssertNoErrors();
    }

    [Theory]
    [InlineData("Ici", new[] { "Lieu 2", "Lieu 3", "Lieu 1", "Lieu 4" })]
    [InlineData("Loin", new[] { "Lieu 1", "Lieu 3", "Lieu 2", "Lieu 4" })]
    public void PagedItemsComeNearestFirstFromTheChosenOffice(string pOffice, string[] pFirst)
    {
        Open(pOffice, "Lieux");
        Assert.Equal(pFirst, PagedTitles().Take(4));
    }

    [Fact]
    public void SwitchingViewKeepsThePageOfTheFirstItem()
    {
        Open("Ici", "Lieux");
        // Mosaïque de 8 : la page 3 commence au 17e élément, qui est sur la page 1 de la liste de 20
        TapText(cPaged + "Pages", "3");
        Assert.Equal(new[] { "Lieu 17", "Lieu 18", "Lieu 19", "Lieu 20", "Lieu 21" }, PagedTitles());
        Kiosk.Click(cPaged + "Switch");
        Assert.Contains("Lieu 17", PagedTitles());
        Assert.False(Engine.Find(cPaged + "Pages/Page").GetComponent<Button>().interactable);

        // La page 2 de la liste commence au 21e élément, qui est sur la page 3 de la mosaïque
        TapText(cPaged + "Pages", "2");
        Assert.Equal(new[] { "Lieu 21" }, PagedTitles());
        Kiosk.Click(cPaged + "Switch");
        Assert.Equal(new[] { "Lieu 17", "Lieu 18", "Lieu 19", "Lieu 20", "Lieu 21" }, PagedTitles());
        Assert.Contains("Page(Clone) image=none #FF0000FF button disabled\n" + new string(' ', 20) + "Text text \"3\"", Kiosk.Screen());
        Kiosk.AssertNoErrors();
    }

    // Les tuiles du menu metro, dans l'ordre des noeuds
    static EVLAVAN_MetroMenuItem[] MetroTiles()
    {
        return Engine.Find(cMenu + "EVLAVAN_MetroMenu(Clone)").GetComponentsInChildren<EVLAVAN_MetroMenuItem>();
    }

    [Fact]
    public void MetroTileOpensAndClosesItsSubmenuWhoseTileOpensItsPage()
    {
        Open("Ici", "Metro");
        Assert.Equal(new[] { "A", "B", "C", "D", "E" }, MetroTiles().Select(t => t.CurrentData.Name));
        string lA = cMenu + "EVLAVAN_MetroMenu(Clone)/EVLAVAN_MetroMenuItem(Clone)";

        Kiosk.Click(lA);
        string lScreen = Kiosk.Screen();
        Assert.Contains("EVLAVAN_MetroMenuItem(Clone) image=none #A4CE44FF button", lScreen);
        Assert.Contains("EVLAVAN_MetroSubMenuItem(Clone) image=none #FFFFFFFF button\n" + new string(' ', 20) + "Icon image=tile #FFFFFFFF\n"
            + new string(' ', 20) + "Text text \"A1\"", lScreen);
        // Le nom trop long pour la tuile prend la place de l'icône
        Assert.Contains("EVLAVAN_MetroSubMenuItem(Clone) image=none #FFFFFFFF button\n" + new string(' ', 20) + "Text text \"Un nom bien trop long\"", lScreen);

        Kiosk.Click(lA);
        Assert.Contains("EVLAVAN_MetroSubMenuItem(Clone) image=none #FFFFFF00 button disabled", Kiosk.Screen());

        Kiosk.Click(lA);
        Kiosk.Click(lA + "/EVLAVAN_MetroSubMenuItem(Clone)");
        Assert.Equal("/departement/ete/metro/a/a1", CurrentUrl());
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void MetroTilesOfMixedSizesFillTheGridRowByRowAndMakeRoomForASubmenu()
    {
        Open("Ici", "Metro");
        EVLAVAN_MetroMenuItem[] lTiles = MetroTiles();
        // Au moins autant de petits-enfants que la moyenne : 4 x 2 cases, sinon 2 x 2, sur 12 colonnes
        Assert.Equal(new[] { ButtonSize.longMedium, ButtonSize.medium, ButtonSize.longMedium, ButtonSize.medium, ButtonSize.longMedium },
            lTiles.Select(t => t.GetPreferedSize()));
        Assert.Equal(new[] { (0, 0), (4, 0), (6, 0), (10, 0), (0, 2) }, lTiles.Select(t => t.GetInitialPos()));
        float lBlock = 1000f / 12 - 10;
        // E, en bas à gauche : une marge, puis deux rangées de blocs espacés
        Assert.Equal(10, lTiles[4].RectTr.localPosition.x, 3);
        Assert.Equal(-(10 + 2 * (lBlock + 10)), lTiles[4].RectTr.localPosition.y, 3);
        Assert.Equal(4 * lBlock + 30, lTiles[4].RectTr.sizeDelta.x, 3);
        Assert.Equal(2 * lBlock + 10, lTiles[4].RectTr.sizeDelta.y, 3);

        // Le sous-menu de A (deux tuiles de 2 x 2 sous elle) repousse E de deux rangées
        Kiosk.Click(cMenu + "EVLAVAN_MetroMenu(Clone)/EVLAVAN_MetroMenuItem(Clone)");
        Assert.Equal(2, lTiles[0].GetSizeOfSubMenu());
        Assert.Equal(-(10 + 4 * (lBlock + 10)), lTiles[4].RectTr.localPosition.y, 3);
        Assert.Equal(-10, lTiles[2].RectTr.localPosition.y, 3);
    }

    [Fact]
    public void TGVMenuShowsItsTilesThatOpenTheirPage()
    {
        Open("Ici", "TGV");
        string lScreen = Kiosk.Screen();
        Assert.Contains(new string(' ', 16) + "T1 image=none #FFFFFFFF button\n" + new string(' ', 18) + "Icon image=tile #FFFFFFFF\n"
            + new string(' ', 18) + "Text text \"T1\" #FFFFFFFF\n" + new string(' ', 16) + "T2 image=none #FFFFFFFF button", lScreen);

        Kiosk.Click(cMenu + "EVLAVAN_TGVMenu(Clone)/T1");
        Assert.Equal("/departement/ete/tgv/t1", CurrentUrl());
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void TGVTilesShrinkTogetherUntilTheyFitTheGrid()
    {
        Open("Ici", "TGV");
        // 6 x 6 et 4 x 4 ne tiennent pas sur 8 x 8 ; 5 x 5 et 3 x 3 si, côte à côte (cases de 110 x 100, espacées de 5)
        RectTransform[] lTiles = Engine.Find(cMenu + "EVLAVAN_TGVMenu(Clone)").GetComponentsInChildren<EVLAVAN_TGVMenuItem>().Select(t => t.RectTr).ToArray();
        Assert.Equal(new Vector2(20, -20), lTiles[0].anchoredPosition);
        Assert.Equal(new Vector2(5 * 110 + 4 * 5, 5 * 100 + 4 * 5), lTiles[0].rect.size);
        Assert.Equal(new Vector2(20 + 5 * 115, -20), lTiles[1].anchoredPosition);
        Assert.Equal(new Vector2(3 * 110 + 2 * 5, 3 * 100 + 2 * 5), lTiles[1].rect.size);
    }
}
