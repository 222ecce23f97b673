using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using ZXing;
using ZXing.Common;

/// <summary>
/// The hike, circuit and place sheets, opened from the summer grid, and their QR pop-up.
/// </summary>
public class SheetsTests
{
    const string cMenu = "EVLAVANCanvas(Clone)/EVLAVANMenuManager/Menu/Tabs/Panel/DynamicZone/ScrollView_DynamicPart/";

    // Ouvre l'application, choisit l'office puis l'élément de la grille d'été de ce nom
    static void Open(string pName)
    {
        Kiosk.Start<EVLAVAN_App>("Sheets");
        Kiosk.Click("EVLAVANCanvas(Clone)/EVLAVANMenuManager/Home/FirstMenu/Viewport/Content/Office");
        Text lText = Engine.Find(cMenu + "EVLAVAN_GridSelectorMenuList(Clone)").GetComponentsInChildren<Text>().First(t => t.text == pName);
        Assert.True(Finger.Click(lText.transform.parent.gameObject));
        Engine.Run(1f);
    }

    // Tape sur un bouton de la fiche, lit le QR code du pop-up ouvert, puis tape sur le pop-up pour le fermer
    internal static string OpenAndReadQR(string pButton)
    {
        Kiosk.Click(cMenu + pButton);
        GameObject lPopup = Engine.Find("EVLAVANCanvas(Clone)/QRPopup(Clone)");
        Texture2D lTexture = lPopup.transform.Find("QRcode").GetComponent<Image>().sprite.texture;
        Assert.Equal(512, lTexture.width);
        Assert.True(lTexture.GetPixel(0, 0).r < 0.2f);
        byte[] lLuminance = lTexture.GetPixels().Select(c => (byte)(c.r * 255)).ToArray();
        // Rangées du haut vers le bas pour le lecteur, modules clairs sur fond sombre
        byte[] lRows = Enumerable.Range(0, 512).SelectMany(y => lLuminance.Skip((511 - y) * 512).Take(512)).ToArray();
        Result lResult = new BarcodeReaderGeneric { Options = new DecodingOptions { TryInverted = true } }
            .Decode(new RGBLuminanceSource(lRows, 512, 512, RGBLuminanceSource.BitmapFormat.Gray8));
        Kiosk.Click("EVLAVANCanvas(Clone)/QRPopup(Clone)");
        Assert.Null(Engine.Find("EVLAVANCanvas(Clone)/QRPopup(Clone)"));
        return lResult.Text;
    }

    [Fact]
    public void HikeSheetShowsItsBlocksDownloadsAndCloses()
    {
        Open("Le lac");
        string lScreen = Kiosk.Screen();
        Assert.Contains("nom text \"Le lac\"", lScreen);
        Assert.Contains("Description text \"Un lac.\"", lScreen);
        Assert.Contains("Title text \"Difficulté : Moyenne\"", lScreen);
        Assert.Contains("Stars\n" + string.Concat(new[] { "On", "On", "Off" }.Select(s => new string(' ', 30) + s + " image=none #FFFFFFFF\n")), lScreen);
        // Une distance "0" laisse la place à la longueur de la trace (5 km)
        Assert.Contains("text \"Distance\\n5.0 km\"", lScreen);
        Assert.Contains("text \"Aller-retour\"", lScreen);
        Assert.Contains("text \"350 m\"", lScreen);
        Assert.Contains("text \"Famille\"", lScreen);
        Assert.DoesNotContain("Inconnu", lScreen);

        Assert.Equal("http://localhost/lac.pdf", OpenAndReadQR("EVLAVAN_FicheRando(Clone)/Scroll View/Viewport/MainFiche/Body/QRs/Compagnon"));

        Kiosk.Click(cMenu + "EVLAVAN_FicheRando(Clone)/Header/LeftBloc");
        Assert.Null(Engine.Find(cMenu + "EVLAVAN_FicheRando(Clone)"));
        Assert.NotNull(Engine.Find(cMenu + "EVLAVAN_GridSelectorMenuList(Clone)"));
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void HikeSheetRules()
    {
        Open("Le col");
        string lScreen = Kiosk.Screen();
        // Le titre qui contient déjà "diff" n'a pas le préfixe ; une distance donnée garde la virgule
        Assert.Contains("Title text \"Difficulté : facile\"", lScreen);
        Assert.Contains("text \"Distance\\n12,5 km\"", lScreen);
        // Ni PDF ni GPX : pas de bouton de téléchargement
        Assert.False(Engine.Find(cMenu + "EVLAVAN_FicheRando(Clone)/Scroll View/Viewport/MainFiche/Body/QRs/Compagnon").activeSelf);
        Assert.True(Engine.Find(cMenu + "EVLAVAN_FicheRando(Clone)/Scroll View/Viewport/MainFiche/Body/QRs/Adresse").activeSelf);
        Kiosk.AssertNoErrors();

        // Un GPX sans PDF : le pop-up montre le GPX
        Open("Le val");
        Assert.Equal("http://localhost/val.gpx", OpenAndReadQR("EVLAVAN_FicheRando(Clone)/Scroll View/Viewport/MainFiche/Body/QRs/Compagnon"));
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void PointsOfInterestSheetListsItsPointsAndOpensOne()
    {
        Open("La boucle");
        Engine.Run(1f);
        GameObject lItem = Engine.Find(cMenu + "FicheCircuit(Clone)/POIContent/EVLAVAN_GridSelectorMenuItem(Clone)");
        Assert.Contains("\"Le four\"", ScreenText.Print(lItem));
        Assert.True(Finger.Click(lItem));
        Engine.Run(3f);
        // La vue 3D se place au-dessus du four
        MapObject lFour = DataManager.GetInstance().GetNode("/departement/ete/boucle/four").MapObject;
        Assert.Equal(lFour.GetCamPositionToViewObject(), BaseApplication.GetInstance().CameraMgr.GetPos());
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void CircuitSheetHasTabsAndDirections()
    {
        Open("Le tour");
        const string cSheet = "EVLAVAN_FicheCircuit(Clone)/";
        string lScreen = Kiosk.Screen();
        Assert.Contains("DescriptionText text \"Trois lacs.\\nTopo 12\"", lScreen);
        Assert.Contains("text \"Distance\\n12,5 km\"", lScreen);
        Assert.Contains("Text text \"Parking du lac\"", lScreen);

        // Second onglet : le contenu du premier se cache
        GameObject lTitles = Engine.Find(cMenu + cSheet + "Onglets/Onglets_Titles");
        Assert.True(Finger.Click(lTitles.transform.GetChild(3).gameObject));
        Engine.Run(0.1f);
        Assert.False(Engine.Find(cMenu + cSheet + "Onglets/Onglets_Content/Content/Content").activeSelf);
        Assert.True(Engine.Find(cMenu + cSheet + "Onglets/Onglets_Content/Content/EVLAVAN_FicheOngletsGrid(Clone)").activeSelf);
        // Un troisième onglet réduit le séparateur du deuxième
        Engine.Find(cMenu + cSheet + "Onglets").GetComponent<EVLAVAN_FicheOnglets>().AddOnglet("Trois", new GameObject("Trois"), Style.GetStyle("Fiche"));
        Assert.Equal(-4f, lTitles.transform.GetChild(3).Find("Background/InnerColor").GetComponent<RectTransform>().sizeDelta.x);

        // Départ à l'origine du Lambert-93 : 46,5° N, 3° E
        Assert.Equal("geo:46.500000,3.000000", OpenAndReadQR(cSheet + "MainFiche/Body/QRs/Adresse"));
        // Un GPX sans PDF : le pop-up montre le GPX
        Assert.Equal("http://localhost/tour.gpx", OpenAndReadQR(cSheet + "MainFiche/Body/QRs/Compagnon"));
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void CircuitSheetWithoutOrWithALongDescription()
    {
        // Sans description : la fiche s'ouvre avec son fil d'Ariane et Retour la ferme
        Open("Le plateau");
        Assert.Contains("Text text \"Le plateau\"", ScreenText.Print(Engine.Find("EVLAVANCanvas(Clone)/EVLAVANMenuManager/Menu/Tabs/Panel/BreadcrumbZone/EVLAVAN_IconBreadcrumb(Clone)")));
        Kiosk.Click("EVLAVANCanvas(Clone)/EVLAVANMenuManager/Menu/Header/NavigationButtons/BackButton");
        Assert.Null(Engine.Find(cMenu + "EVLAVAN_FicheCircuit(Clone)"));
        Kiosk.AssertNoErrors();

        // Texte plus haut que son bloc : le "+" ouvre tout le texte par-dessus le bloc, un tap le referme
        Open("La crête");
        const string cBloc = "EVLAVAN_FicheCircuit(Clone)/Onglets/Onglets_Content/Content/Content/EVLAVAN_DescriptionBloc";
        RectTransform lBloc = Engine.Find(cMenu + cBloc).GetComponent<RectTransform>();
        Kiosk.Click(cMenu + cBloc + "/Box");
        RectTransform lCopy = Engine.Find("EVLAVANCanvas(Clone)/ClearPopup(Clone)/EVLAVAN_DescriptionBloc(Clone)").GetComponent<RectTransform>();
        Vector3[] lBlocCorners = new Vector3[4], lCopyCorners = new Vector3[4];
        lBloc.GetWorldCorners(lBlocCorners);
        lCopy.GetWorldCorners(lCopyCorners);
        Assert.Equal(lBlocCorners[1], lCopyCorners[1]);
        Assert.Equal(lBloc.rect.width, lCopy.rect.width);
        Assert.Equal(lCopy.Find("Content/DescriptionText").GetComponent<RectTransform>().rect.height + 1, lCopy.rect.height, 0.01f);
        Kiosk.Click("EVLAVANCanvas(Clone)/ClearPopup(Clone)/HiddenCloseButton");
        Assert.Null(Engine.Find("EVLAVANCanvas(Clone)/ClearPopup(Clone)"));
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void PlaceSheetHasServicesPracticalInfosAndQRCodes()
    {
        Open("Le refuge");
        const string cContent = "EVLAVAN_FicheService(Clone)/Scroll View/Viewport/Content/";
        string lScreen = Kiosk.Screen();
        Assert.Contains("Name text \"Le refuge\" #323232FF", lScreen);
        Assert.Contains("Description text \"Au bord du lac.\\n<b>Langues : </b>fr, en\"", lScreen);
        Assert.Contains("text \"Dortoir\"", lScreen);
        Assert.Contains("text \"Repas\"", lScreen);
        Assert.DoesNotContain("04 00 00 00 00", lScreen);

        Kiosk.Click(cMenu + cContent + "Tabs/TabButtons/Infos");
        lScreen = Kiosk.Screen();
        Assert.DoesNotContain("Dortoir", lScreen);
        Assert.Contains("Phone text \"04 00 00 00 00\"", lScreen);
        Assert.DoesNotContain("Mail", lScreen);

        Assert.Equal("http://localhost/refuge", OpenAndReadQR(cContent + "Tabs/TabPanels/Infos/Web/OpenQR"));
        string lGeo = OpenAndReadQR(cContent + "Tabs/TabPanels/Infos/Adress/OpenQR");
        Assert.Matches(@"^geo:45\.\d{6},6\.\d{6}$", lGeo);

        // Sans images, la fiche se ferme et la navigation continue
        Kiosk.Click("EVLAVANCanvas(Clone)/EVLAVANMenuManager/Menu/Header/NavigationButtons/BackButton");
        Assert.Null(Engine.Find(cMenu + "EVLAVAN_FicheService(Clone)"));
        Assert.NotNull(Engine.Find(cMenu + "EVLAVAN_GridSelectorMenuList(Clone)"));
        Kiosk.AssertNoErrors();
    }
}
