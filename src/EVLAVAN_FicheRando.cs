/*
 * Builds a scrolling detail page for one DataNode: a header with its name and a back button, a
 * description, a grid of tiles (difficulty, duration, distance, trip type, elevation, labels), and
 * buttons that open a QR popup for a map link or for pdf or gpx links. Init stores the style and
 * data, places and colors the panel, hands the node to the SimulationModule and starts
 * Initializing, which fills each section and then resets the scroll. OnOpen and OnClose slide the
 * panel in and out over 0.2 s. OnClose also unsets the track and destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class EVLAVAN_FicheRando : MonoBehaviour, IMenu<EVLAVAN_FicheRandoStyle, EVLAVAN_FicheRandoData> {


    public const string cImageAndTextPrefab = "EVLAVAN_ImageAndText";
    /// <summary>
    /// Style given to Init; each section builder reads its sprites, colors and strings, so it must
    /// be set before Initializing starts.
    /// </summary>
    Style currentStyle;
    /// <summary>
    /// Content root inside the scroll view; the description, info grid and QR blocks are found
    /// under it.
    /// </summary>
    RectTransform main;

    public DataNode CurrentData { get; set; }

    public RectTransform RectTr { get; set; }

    public bool IsPopup {
        get {
            return false;
        }
    }

    /// <summary>
    /// Alpha of the background color, recorded in Init.
    /// </summary>
    float alpha = 1f;
    Color TextColor = new Color(0, 0, 0);
    Color TextBlocColor = Color.white;

    public bool IsSelected { get; set; }


    /// <summary>
    /// Called with the node to show, the parent to attach to and the page style; builds the page
    /// only on the first call for a given node.
    /// </summary>
    public virtual void Init(DataNode pData, Transform pParent, Style pStyle) {
        ((EVLAVANMenuManager)BaseApplication.GetInstance().MenuMgr).SetOpaque();
        // The same node again returns here, so listeners and grid tiles are not added a second
        // time; SetOpaque above still runs on every call.
        if (pData == CurrentData)
            return;

        currentStyle = pStyle;
        CurrentData = pData;

        RectTr = GetComponent<RectTransform>();

        RectTr.SetParent(pParent);
        // Zero offsets make the rect fill its anchor area in the new parent; OnOpen and OnClose
        // animate these same two offsets.
        RectTr.offsetMin = new Vector2(0, 0);
        RectTr.offsetMax = new Vector2(0, 0);
        RectTr.localScale = Vector3.one;

        main = RectTr.Find("Scroll View/Viewport/MainFiche").GetComponent<RectTransform>();


        Color lBgColor = Color.white;
        lBgColor = pStyle.GetColor(EVLAVAN_FicheStyle.FicheBackgroundColor);
        TextColor = pStyle.GetColor(EVLAVAN_FicheStyle.FicheTextColor);
        // Unlike the other colors, this one comes from the node behaviour's main style rather than
        // from pStyle.
        TextBlocColor = pData.Behaviour.MainStyle.GetColor(EVLAVAN_FicheServiceStyle.FicheBlocColor);

        SimulationModule lModule;
        // The track goes to the simulation only when that module is registered; OnClose unsets it
        // in the same way.
        if (BaseApplication.GetModule<SimulationModule>(out lModule))
            lModule.SetTrack(CurrentData);

        Image[] images = GetComponentsInChildren<Image>();
        for (int i = 0; i < images.Length; i++) {
            // Only images named exactly "Separator" get the separator color.
            if (images[i].name == "Separator")
                images[i].color = pStyle.GetColor(EVLAVAN_FicheStyle.SeparatorColor);
        }
        // GetComponentInChildren checks this object first, so the root's own Image, if it has one,
        // takes the background color.
        GetComponentInChildren<Image>().color = lBgColor;
        alpha = lBgColor.a;
        // Content is filled in a coroutine so the scroll reset can wait one frame after the layout
        // rebuild.
        StartCoroutine(Initializing());
    }

    IEnumerator Initializing() {
        SetHeader();
        SetDescription();

        // Difficulty, info tiles and labels all go into this one grid in this call order, so
        // reordering the calls reorders the tiles.
        Transform lInfosBloc = main.Find("Body/InfoGrid");
        SetDifficulty(lInfosBloc);
        SetInfos(lInfosBloc);
        SetLabels(lInfosBloc);

        Transform lQRBloc = main.Find("Body/QRs");
        SetQRCompagnon(lQRBloc);

        // The layout is rebuilt, one frame passes, and only then is the scroll set to 1, the top
        // of the content.
        Utils.RebuildRecursivly(RectTr);
        yield return null;

        RectTr.Find("Scroll View").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        yield break;
    }

    void SetHeader() {
        transform.Find("Header/LeftBloc/Back").GetComponent<Image>().sprite = currentStyle.GetSprite(EVLAVAN_FicheStyle.BackSprite);
        transform.Find("Header/LeftBloc/Back").GetComponent<Image>().color = currentStyle.GetColor(EVLAVAN_FicheStyle.BackColor);
        // The back button asks the menu manager to navigate to "back".
        transform.Find("Header/LeftBloc").GetComponentInChildren<Button>().onClick.AddListener(() => {
            BaseApplication.GetInstance().MenuMgr.NavigateTo("back");
        });

        TMPro.TextMeshProUGUI l_nameFiche = transform.Find("Header/TitleLine/nom").GetComponent<TMPro.TextMeshProUGUI>();
        l_nameFiche.text = CurrentData.Name;
        l_nameFiche.color = TextColor;
    }

    void SetDescription() {
        Text lText = main.Find("Description").GetComponent<Text>();

        JSONNode lDesc = CurrentData.ContentNode[(EVLAVAN_FicheServiceData.DescriptionCard.Value)];
        // A missing or empty description hides the text object instead of leaving a blank block.
        if (lDesc != null && !string.IsNullOrEmpty(lDesc.Value)) {
            lText.text = lDesc.Value;
        } else {
            lText.gameObject.SetActive(false);
        }
    }

    void SetDifficulty(Transform lInfosBloc) {
        DifficultyBloc lDifficulty = lInfosBloc.GetComponentInChildren<DifficultyBloc>();
        JSONNode lDifficultyNode = CurrentData.ContentNode[(EVLAVAN_FicheRandoData.Difficulty.Value)];

        if (lDifficultyNode != null) {
            Sprite lSprite = currentStyle.GetSprite(EVLAVAN_FicheRandoStyle.Notation);
            Sprite lSprite_off = currentStyle.GetSprite(EVLAVAN_FicheRandoStyle.Notation_off);
            string lTitle = lDifficultyNode[(EVLAVAN_FicheRandoData.DifficultyTitle.Value)];
            int lValue = lDifficultyNode[(EVLAVAN_FicheRandoData.DifficultyValue.Value)].AsInt;
            // Upper bound of the scale when the node gives no max value.
            int lMax = 4;
            if (lDifficultyNode[(EVLAVAN_FicheRandoData.DifficultyMaxValue.Value)] != null) {
                lMax = lDifficultyNode[(EVLAVAN_FicheRandoData.DifficultyMaxValue.Value)].AsInt;
            }

            // A title without "diff" in any letter case, such as "Moyen", gets the localized
            // difficulty prefix; one such as "Difficile" is shown as it is.
            if (!lTitle.ToLower().Contains("diff")) {
                lTitle = LanguageManager.GetValue("DPT_FicheRando_Difficulty") + lTitle;
            }
            lDifficulty.SetInfos(lTitle, lSprite, lSprite_off, lValue, currentStyle.GetColor(EVLAVAN_FicheStyle.FicheTextColor), currentStyle.GetColor(EVLAVAN_FicheStyle.FicheBackgroundColor), lMax);
        } else {
            // With no difficulty node the whole bloc is hidden.
            lDifficulty.gameObject.SetActive(false);
        }
    }

    void SetInfos(Transform lInfosBloc) {
        EVLAVAN_ImageAndText l_ImageAndText;
        // The duration tile appears only when its key exists; the localized label is joined
        // directly to the raw value.
        if (CurrentData.ContentNode[EVLAVAN_FicheRandoData.Duration.Value] != null) {
            l_ImageAndText = (Instantiate(Resources.Load(cImageAndTextPrefab)) as GameObject).GetComponent<EVLAVAN_ImageAndText>();
            string lText = CurrentData.ContentNode[EVLAVAN_FicheRandoData.Duration.Value].Value;
            Sprite lSprite = currentStyle.GetSprite(EVLAVAN_FicheRandoStyle.DureeIcon);
            l_ImageAndText.transform.SetParent(lInfosBloc);
            lText = LanguageManager.GetValue("DPT_FicheRando_Duree") + lText;
            l_ImageAndText.SetImageAndText(lText, lSprite, currentStyle.GetString(EVLAVAN_FicheRandoStyle.GridItemStyle));
        }

        string lUnit = " km";
        // The decimal point becomes a comma: "12.5" turns into "12,5", and the tile reads the
        // label, a line break, then "12,5 km".
        string lInfo = CurrentData.ContentNode[EVLAVAN_FicheRandoData.Distance.Value].Value.Replace('.', ',');
        Sprite lIcon = currentStyle.GetSprite(EVLAVAN_FicheRandoStyle.DistanceIcon);


        // A zero ("0", "0.0") counts as missing, so the track's own distance can take its place.
        if (lInfo.Trim('0', ',').Length == 0) {
            lInfo = "";
        }

        // Fallback to the Track's own distance with one decimal, used only when the content gave
        // no value and the track distance is non zero.
        if (string.IsNullOrEmpty(lInfo) && CurrentData.MapObject is Track &&
            (CurrentData.MapObject as Track).Distance != 0) {

            lInfo = (CurrentData.MapObject as Track).Distance.ToString("0.0");
        }

        // The distance tile is added even when both sources are empty; it then shows only the
        // label and " km".
        l_ImageAndText = (Instantiate(Resources.Load(cImageAndTextPrefab)) as GameObject).GetComponent<EVLAVAN_ImageAndText>();
        l_ImageAndText.transform.SetParent(lInfosBloc);
        lInfo = LanguageManager.GetValue("DPT_FicheRando_Distance")  +  "\n" +  lInfo;
        l_ImageAndText.SetImageAndText(lInfo + lUnit, lIcon, currentStyle.GetString(EVLAVAN_FicheRandoStyle.GridItemStyle));


        if (CurrentData.ContentNode[FicheRandoData.TripType.Value] != null){
            Sprite lSprite = null;
            string lText = LanguageManager.GetValue("TypeTrajet_Boucle");
            Style lIconStyle = Style.GetStyle("BikeType");

            // Icons come from the style named "BikeType". Any value other than the two one-way and
            // return cases falls through to the loop text and icon.
            switch (CurrentData.ContentNode[FicheRandoData.TripType.Value].Value) {
                case "aller_simple":
                    lText = LanguageManager.GetValue("TypeTrajet_Simple");
                    lSprite = lIconStyle.GetSprite(EVLAVAN_JourneyStyle.AllerSimple);
                    break;
                case "aller_retour":
                    lText = LanguageManager.GetValue("TypeTrajet_AR");
                    lSprite = lIconStyle.GetSprite(EVLAVAN_JourneyStyle.AllerRetour);
                    break;
                case "boucle":
                default:
                    lText = LanguageManager.GetValue("TypeTrajet_Boucle");
                    lSprite = lIconStyle.GetSprite(EVLAVAN_JourneyStyle.Boucle);
                    break;
            }

            EVLAVAN_ImageAndText lTxt = (Instantiate(Resources.Load(cImageAndTextPrefab)) as GameObject).GetComponent<EVLAVAN_ImageAndText>();
            lTxt.SetImageAndText(lText, lSprite, currentStyle.GetString(EVLAVAN_FicheRandoStyle.GridItemStyle));
            lTxt.transform.SetParent(lInfosBloc);
        }

        lUnit = " m";
        lInfo = CurrentData.ContentNode[(FicheRandoData.Elevation.Value)].Value;
        lIcon = currentStyle.GetSprite(EVLAVAN_FicheRandoStyle.DeniveleIcon);

        // When the elevation is blank or whitespace and the map object is a Track, the gap between
        // its highest and lowest altitude is used: 812.4 and 356.8 give 455.6, shown as "456 m".
        if (String.IsNullOrEmpty(lInfo.Trim()) && CurrentData.MapObject != null &&
            CurrentData.MapObject is Track) {

            lInfo = Mathf.RoundToInt((CurrentData.MapObject as Track).maxAltitude - (CurrentData.MapObject as Track).minAltitude).ToString();
        }

        // The elevation tile is always added, whether or not a value was found.
        l_ImageAndText = (Instantiate(Resources.Load(cImageAndTextPrefab)) as GameObject).GetComponent<EVLAVAN_ImageAndText>();
        l_ImageAndText.SetImageAndText(lInfo + lUnit, lIcon, currentStyle.GetString(EVLAVAN_FicheRandoStyle.GridItemStyle));
        l_ImageAndText.transform.SetParent(lInfosBloc);
    }

    void SetLabels(Transform lInfosBloc) {
        JSONNode lLabels = CurrentData.ContentNode["labels"];
        if (lLabels != null) {
            // Each entry is a style name; entries with no matching style are skipped, and the
            // others give a tile with that style's text and icon.
            for (int i = 0; i < lLabels.Count; i++) {
                Style lStyle = Style.GetStyle(lLabels[i]);
                if (lStyle != null) {
                    string lText = lStyle.GetString(LabelStyle.Text);

                    Sprite lIcon = lStyle.GetSprite(LabelStyle.Icon);
                    EVLAVAN_ImageAndText lIAT = (Instantiate(Resources.Load(cImageAndTextPrefab)) as GameObject).GetComponent<EVLAVAN_ImageAndText>();

                    lIAT.SetImageAndText(lText, lIcon, currentStyle.GetString(EVLAVAN_FicheRandoStyle.GridItemStyle));
                    lIAT.transform.SetParent(lInfosBloc);
                }
            }
        }
    }

    void SetQRCompagnon(Transform QRBloc) {
        Button lAdress = QRBloc.Find("Adresse").GetComponent<Button>();
        // Coordinates come from the behaviour's world node, not from the content, and only the
        // first pair is used.
        JSONNode lCoords = CurrentData.Behaviour.WorldNode["coordinates"];
        if (lCoords != null) {
            GPSCoords lCoordWGS84 = new GPSCoords(lCoords[0][0].AsFloat, lCoords[0][1].AsFloat);
            // The pair is read as Lambert 93 and converted to WGS84 before the link is built.
            lCoordWGS84 = Conversion.Lambert93ToWGS84(lCoordWGS84);
            string prefix = "geo:";
            // The geo URI puts y (latitude) before x (longitude) with six decimals, and commas
            // become dots so a decimal-comma culture still gives a valid URI; x 2.5, y 46 gives
            // "geo:46.000000,2.500000".
            string URL = prefix + (lCoordWGS84.ToVector2().y.ToString("0.000000")).Replace(',', '.') + "," + (lCoordWGS84.ToVector2().x.ToString("0.000000")).Replace(',', '.');
            lAdress.onClick.AddListener(() => {
                OpenQRCompagnon(URL, currentStyle.GetString(EVLAVAN_FicheRandoStyle.QRStyle_geo));
            });
            lAdress.transform.Find("Logo").GetComponent<Image>().sprite = currentStyle.GetSprite(EVLAVAN_FicheRandoStyle.ItineraireIcon);
        } else {
            lAdress.gameObject.SetActive(false);
        }
        string pdfURL = CurrentData.ContentNode[EVLAVAN_FicheRandoData.pdf.Value].Value;
        string gpxURL = CurrentData.ContentNode[EVLAVAN_FicheRandoData.gpx.Value].Value;
        GameObject lComp = QRBloc.Find("Compagnon").gameObject;
        // The download button shows if either link exists; OpenQRCompagnon then shows the pdf when
        // it is present and the gpx otherwise.
        if (!string.IsNullOrEmpty(pdfURL) || !string.IsNullOrEmpty(gpxURL)) {

            lComp.transform.Find("Logo").GetComponent<Image>().sprite = currentStyle.GetSprite(EVLAVAN_FicheRandoStyle.DownloadIcon);
            lComp.GetComponent<Button>().onClick.AddListener(() => {
                OpenQRCompagnon(pdfURL, currentStyle.GetString(EVLAVAN_FicheRandoStyle.QRStyle_pdf), gpxURL, currentStyle.GetString(EVLAVAN_FicheRandoStyle.QRStyle_gpx));
            });

        } else {
            lComp.SetActive(false);
        }

    }

    /// <summary>
    /// The popup shows the first URL, or the second when the first is empty. The style names are
    /// accepted but not used here.
    /// </summary>
    void OpenQRCompagnon(string URL, string styleName, string URL2 = null, string styleName2 = null) {
        // Each click creates a new popup instance from the "QRPopup" resource.
        QRPopup QRPop = (Instantiate(Resources.Load("QRPopup")) as GameObject).GetComponent<QRPopup>();
        QRPop.SetQR(string.IsNullOrEmpty(URL) ? URL2 : URL, "", "");
    }

    /// <summary>
    /// Slides the panel in from offset -500 over 0.2 s. lTime is elapsed time / 0.2, so at 0.1 s it
    /// is 0.5 and the offset is -250. Lerp clamps values past 1, and the offsets are set to exactly
    /// zero after the loop. The map object goes to mode 1 only once the slide ends.
    /// </summary>
    public IEnumerator OnOpen() {
        float lStartTime = Time.time;
        float lTime = 0f;

        while (lTime < 1f) {
            lTime = (Time.time - lStartTime) / .2f;
            RectTr.offsetMin = Vector2.Lerp(new Vector2(-500, 0), new Vector2(0, 0), lTime);
            RectTr.offsetMax = Vector2.Lerp(new Vector2(-500, 0), new Vector2(0, 0), lTime);
            yield return null;
        }
        RectTr.offsetMin = new Vector2(0, 0);
        RectTr.offsetMax = new Vector2(0, 0);

        if (CurrentData.MapObject != null)
            CurrentData.MapObject.SetMode(1);
    }
    /// <summary>
    /// Reverses the OnOpen slide to -500, then removes the track from the simulation and destroys
    /// the panel; Destroy takes effect at the end of the frame.
    /// </summary>
    public IEnumerator OnClose() {
        {
            float lStartTime = Time.time;
            float lTime = 0f;

            while (lTime < 1f) {
                lTime = (Time.time - lStartTime) / .2f;
                RectTr.offsetMin = Vector2.Lerp(new Vector2(0, 0), new Vector2(-500, 0), lTime);
                RectTr.offsetMax = Vector2.Lerp(new Vector2(0, 0), new Vector2(-500, 0), lTime);
                yield return null;
            }
        }

        RectTr.offsetMin = new Vector2(-500, 0);
        RectTr.offsetMax = new Vector2(-500, 0);
        SimulationModule lSimModule;
        if (BaseApplication.GetModule<SimulationModule>(out lSimModule))
            lSimModule.UnsetTrack(CurrentData);

        if (gameObject != null)
            Destroy(gameObject);
        yield return null;
    }


    public void Select(DataNode pNode) {

    }

    public void Deselect(DataNode pNode) {
    }


  
}
