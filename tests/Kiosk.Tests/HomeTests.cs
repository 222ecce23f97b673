/*
 * Checks the home screen on two data folders. With offices, it checks the office list's order and
 * colours and that there is no start button; without offices, it checks the start button. It then
 * checks the language update writing keys, and the partners button toggling the panel's height.
 */
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class HomeTests
{
    /// <summary>
    /// Root of the partners block under the menu manager; its PartnersMask is the panel whose size
    /// changes.
    /// </summary>
    const string Parts = "EVLAVANCanvas(Clone)/EVLAVANMenuManager/PartnersPart/";

    [Fact]
    public void ShowsTheOfficesYouAreHereFirstInItsSelectedColour()
    {
        Kiosk.Start<EVLAVAN_App>("Valley");

        // "Ici" stands at the kiosk's coordinates: moved before "Col", its square red (selectedColor), the other blue
        Assert.Matches("FirstMenu\\s+Viewport\\s+Content\\s+Ici button\\s+Icon image=none #FF0000FF\\s+Text text \"Ici\"[^\\n]*\\s+"
            + "Col button\\s+Icon image=none #0000FFFF", Kiosk.Screen());
        Assert.DoesNotContain("Start image", Kiosk.Screen());
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void WithNoOfficesShowsTheStartButton()
    {
        Kiosk.Start<EVLAVAN_App>("NoOffices");

        Assert.Contains("Start image", Kiosk.Screen());
        Assert.DoesNotContain("FirstMenu", Kiosk.Screen());
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void UpdateLanguageWritesTheHomeAndMenuTexts()
    {
        // no translations here: each text reads its key
        Kiosk.Start<EVLAVAN_App>("Valley");
        // Rewrites the texts from their keys; a second of frames follows before they are read.
        BaseApplication.GetInstance().MenuMgr.UpdateLanguage();
        Engine.Run(1f);

        Assert.Contains("Text text \"Main_Partners\"", Kiosk.Screen());
        Assert.Equal("Main_Back", Engine.Find("EVLAVANCanvas(Clone)/EVLAVANMenuManager/Menu/Header/NavigationButtons/BackButton/Text").GetComponent<Text>().text);
        Kiosk.AssertNoErrors();
    }

    [Fact]
    public void PartnersButtonExpandsThenCollapsesThePanel()
    {
        // the partner image is 1 pixel high, not a multiple of 145: the button shows
        Kiosk.Start<EVLAVAN_App>("Valley");
        RectTransform lPanel = Engine.Find(Parts + "PartnersMask").GetComponent<RectTransform>();

        Kiosk.Click(Parts + "PartnersButton");
        // Width stays 500: the first tap raises the height from 100 to 530, the second lowers it
        // back.
        Assert.Equal(new Vector2(500, 530), lPanel.sizeDelta);
        Kiosk.Click(Parts + "PartnersButton");
        Assert.Equal(new Vector2(500, 100), lPanel.sizeDelta);
        Kiosk.AssertNoErrors();
    }
}
