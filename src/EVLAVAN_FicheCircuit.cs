/*
 * Builds and animates a detail sheet for a circuit data node that slides in from the left. Init
 * applies the style's colours, registers the node with the simulation module if one exists, then
 * starts a coroutine that fills the parts of the sheet. Those parts are the header, the two tabs,
 * the description, an info grid (difficulty, duration, distance, trip type, elevation, labels) and
 * the address and download buttons, with a frame between the early stages. OnOpen slides the panel
 * to zero offset and sets the map object to mode 1. OnClose slides it back, unsets the track and
 * destroys the object.
 */
using System.Collections;

using SimpleJSON;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using TMPro;


public class EVLAVAN_FicheCircuit : MonoBehaviour, IMenu<EVLAVAN_FicheCircuitStyle, EVLAVAN_FicheCircuitData>
{
    /// <summary>
    /// Resources path of the prefab instantiated for every grid cell, both for fixed infos and for
    /// labels.
    /// </summary>
    public const string cImageAndTextPrefab = "EVLAVAN_ImageAndText";

    private Style currentStyle;

    public DataNode CurrentData { get; set; }
    public RectTransform RectTr { get; set; }
    public bool IsPopup { get { return false; } }
    public bool IsSelected { get; set; }

    private EVLAVAN_DescriptionBloc lDescBloc;

    private float alpha = 1f;
    private Color TextColor = new Color(0f, 0f, 0f);
    private Color TextBlocColor = Color.white;

    public void Init(DataNode pData, Transform pParent, Style pStyle)
    {
        ((EVLAVANMenuManager)BaseApplication.GetInstance().MenuMgr).SetOpaque();

        // A second Init with the same node still calls SetOpaque but skips the rest, so tabs, grid
        // cells and button listeners are not added twice.
        if (pData == CurrentData) return;
        currentStyle = pStyle;
        CurrentData = pData;

        RectTr = GetComponent<RectTransform>();
        RectTr.SetParent(pParent);
        // Both offsets start at -500 on x, the same value OnOpen lerps from and OnClose ends at,
        // so the panel starts hidden to the left.
        RectTr.offsetMin = new Vector2(-500f, 0f);
        RectTr.offsetMax = new Vector2(-500f, 0f);
        RectTr.localScale = Vector3.one;

        Color lColor = Color.white;
        lColor = pStyle.GetColor(EVLAVAN_FicheStyle.FicheBackgroundColor);

        TextColor = pStyle.GetColor(EVLAVAN_FicheStyle.FicheTextColor);
        // This colour comes from the node's own behaviour style, not from pStyle, and uses a key
        // from the service style class.
        TextBlocColor = pData.Behaviour.MainStyle.GetColor(EVLAVAN_FicheServiceStyle.FicheBlocColor);

        SimulationModule lModule;
        // When no SimulationModule is registered, nothing is set here, and OnClose skips
        // UnsetTrack the same way.
        if (BaseApplication.GetModule<SimulationModule>(out lModule))
        {
            lModule.SetTrack( CurrentData);
        }

        Image[] lImageChildren = transform.GetComponentsInChildren<Image>();

        // Only images named exactly "Separator" are recoloured; other child images keep their
        // colours.
        for (int i = 0; i < lImageChildren.Length; i++)
        {
            if (lImageChildren[i].name == "Separator")
            {
                lImageChildren[i].color = pStyle.GetColor(EVLAVAN_FicheStyle.SeparatorColor);
            }
        }


        // GetComponentInChildren checks the object itself before its children, so a root Image, if
        // present, takes the background colour.
        GetComponentInChildren<Image>().color = lColor;
        this.alpha = lColor.a;

        StartCoroutine(Initializing());
    }
    /// <summary>
    /// The yields spread the work over frames: header, then tabs, then description. The grid and QR
    /// blocks are filled together in one frame. Grid cells are appended with SetParent in call
    /// order, so they appear after the existing difficulty bloc, in the order duration, distance,
    /// trip type, elevation, labels.
    /// </summary>
    private IEnumerator Initializing()
    {
        SetHeader();
        yield return null;

        SetOnglets();
        yield return null;

        SetDescription();
        yield return null;

        Transform lInfosBloc = transform.Find("MainFiche/Body/InfoGrid");
        SetDifficulty(lInfosBloc);

        SetInfos(lInfosBloc);

        SetLabels(lInfosBloc);



        Transform QRBloc = transform.Find("MainFiche/Body/QRs");

        SetQRCompagnon(QRBloc);

        yield return null;
    }


    private void SetOnglets()
    {
        EVLAVAN_FicheOnglets OngletZone = GetComponentInChildren<EVLAVAN_FicheOnglets>();

        GameObject lContent = transform.Find("Content").gameObject;
        // The existing "Content" child becomes the first tab, and SetCircuit then adds the second,
        // so the tab order is main then circuit.
        OngletZone.AddOnglet(LanguageManager.GetValue("DPT_FicheCircuit_Main"), lContent, currentStyle);

        SetCircuit(OngletZone);
    }
    private void SetCircuit(EVLAVAN_FicheOnglets OngletZone)
    {
        // The whole prefab is instantiated, but only the object carrying the grid component is
        // handed to the tab.
        GameObject lContentOriginal = Instantiate(Resources.Load("EVLAVAN_FicheOngletsGrid") as GameObject);
        EVLAVAN_FicheOngletsGrid lGrid = lContentOriginal.GetComponentInChildren<EVLAVAN_FicheOngletsGrid>();

        OngletZone.AddOnglet(LanguageManager.GetValue("DPT_FicheCircuit_Circuit"), lGrid.gameObject, currentStyle);
    }

    private void SetHeader()
    {
        transform.Find("Header/TitleLine/LeftBloc/Back").GetComponent<Image>().sprite = currentStyle.GetSprite(EVLAVAN_FicheStyle.BackSprite);
        transform.Find("Header/TitleLine/LeftBloc/Back").GetComponent<Image>().color = currentStyle.GetColor(EVLAVAN_FicheStyle.BackColor);
        // Every listener on the first Button under LeftBloc sends "back" to the menu manager.
        transform.Find("Header/TitleLine/LeftBloc").GetComponentInChildren<Button>().onClick.AddListener(delegate { BaseApplication.GetInstance().MenuMgr.NavigateTo("back"); });

        TextMeshProUGUI lNameText = transform.Find("Header/TitleLine/nom").GetComponent<TextMeshProUGUI>();
        lNameText.text = CurrentData.Name;

        lNameText.color = TextColor;
    }

    private void SetDescription()
    {
        lDescBloc = transform.GetComponentInChildren<EVLAVAN_DescriptionBloc>();

        // The description and the topo reference share one block, joined by a newline. The block
        // is hidden when neither key holds text.
        if (CurrentData.ContentNode[EVLAVAN_FicheServiceData.DescriptionCard.Value] != null || CurrentData.ContentNode[EVLAVAN_FicheCircuitData.Topo.Value])
        {

            if (!string.IsNullOrEmpty(CurrentData.ContentNode[EVLAVAN_FicheServiceData.DescriptionCard.Value].Value) || !string.IsNullOrEmpty(CurrentData.ContentNode[EVLAVAN_FicheCircuitData.Topo.Value].Value))
            {

                // If only one value has text, the join still adds the newline. For example, a
                // description "A" with an empty topo gives "A\n".
                lDescBloc.SetDescription(CurrentData.ContentNode[EVLAVAN_FicheServiceData.DescriptionCard.Value].Value + "\n" + CurrentData.ContentNode[EVLAVAN_FicheCircuitData.Topo.Value].Value, currentStyle.GetString(EVLAVAN_FicheCircuitStyle.DescriptionStyle), true);
                return;
            }
        }

        lDescBloc.gameObject.SetActive(false);
    }

    private void SetDifficulty(Transform lInfosBloc)
    {
        DifficultyBloc lDiffBloc = lInfosBloc.GetComponentInChildren<DifficultyBloc>();

        var lNode = CurrentData.ContentNode[EVLAVAN_FicheCircuitData.Difficulty.Value];

        if (lNode != null)
        {
            Sprite lStarSprite = currentStyle.GetSprite(EVLAVAN_FicheCircuitStyle.Notation);
            Sprite lOffStarSprite = currentStyle.GetSprite(EVLAVAN_FicheCircuitStyle.Notation_off);

            string lDifficulty = lNode[EVLAVAN_FicheCircuitData.DifficultyTitle.Value];
            // A value of 3 with no max_value node is passed as 3 out of the default 4, together
            // with the on and off sprites.
            int lValue = lNode[EVLAVAN_FicheCircuitData.DifficultyValue.Value].AsInt;

            int lMaxValue = 4;

            if (lNode[EVLAVAN_FicheCircuitData.DifficultyMaxValue.Value] != null)
            {
                lMaxValue = lNode[EVLAVAN_FicheCircuitData.DifficultyMaxValue.Value].AsInt;
            }

            // The localised prefix is joined to the title with no separator added here.
            lDifficulty = LanguageManager.GetValue("DPT_FicheRando_Difficulty") + lDifficulty;

            lDiffBloc.SetInfos(lDifficulty, lStarSprite, lOffStarSprite, lValue, currentStyle.GetColor(EVLAVAN_FicheStyle.FicheTextColor), currentStyle.GetColor(EVLAVAN_FicheStyle.FicheBackgroundColor), lMaxValue);

        }
        else
        {
            lDiffBloc.gameObject.SetActive(false);
        }
    }
    private void SetInfos(Transform lInfosBloc)
    {
        if (CurrentData.ContentNode[EVLAVAN_FicheCircuitData.Duration.Value] != null)
        {
            EVLAVAN_ImageAndText lInfo = ((GameObject)Instantiate(Resources.Load(cImageAndTextPrefab))).GetComponent<EVLAVAN_ImageAndText>();

            // The duration string is shown as given, after its localised label.
            string lInfoString = CurrentData.ContentNode[EVLAVAN_FicheCircuitData.Duration.Value].Value;
            Sprite lImage = currentStyle.GetSprite(EVLAVAN_FicheCircuitStyle.DureeIcon);


            lInfo.transform.SetParent(lInfosBloc);

            lInfoString = LanguageManager.GetValue("DPT_FicheRando_Duree") + lInfoString;


            lInfo.SetImageAndText(lInfoString, lImage, currentStyle.GetString(EVLAVAN_FicheCircuitStyle.GridItemStyle));
        }


        if (CurrentData.ContentNode[EVLAVAN_FicheCircuitData.Distance.Value] != null)
        {
            string lUnit = " km";
            // Decimal points become commas, so "12.5" shows as "12,5". Trim only strips the ends,
            // so "10" trims to "1" and is kept, while "0.0" trims to nothing and falls back to the
            // track.
            string lInfoString = CurrentData.ContentNode[EVLAVAN_FicheCircuitData.Distance.Value].Value.Replace('.', ',');
            Sprite lImage = currentStyle.GetSprite(EVLAVAN_FicheCircuitStyle.DistanceIcon);

            // A zero distance ("0", "0.0") counts as missing, so the track's measured length can
            // be used instead.
            if (lInfoString.Trim('0', ',').Length == 0)//ig,norer les valeurs à 0
            {
                lInfoString = "";
            }

            if (string.IsNullOrEmpty(lInfoString))
            {
                if (CurrentData.MapObject is Track && ((Track)CurrentData.MapObject).Distance != 0f)
                {
                    // The fallback uses ToString("0.0"), which writes the decimal separator of the
                    // current culture.
                    lInfoString = ((Track)CurrentData.MapObject).Distance.ToString("0.0");
                }
            }

            // The cell is created even when both sources are empty, and then shows only the label,
            // a newline and " km".
            EVLAVAN_ImageAndText lInfo = ((GameObject)Instantiate(Resources.Load(cImageAndTextPrefab))).GetComponent<EVLAVAN_ImageAndText>();
            lInfo.transform.SetParent(lInfosBloc);

            lInfoString = LanguageManager.GetValue("DPT_FicheRando_Distance") + "\n" + lInfoString;

            lInfo.SetImageAndText(lInfoString + lUnit, lImage, currentStyle.GetString(EVLAVAN_FicheCircuitStyle.GridItemStyle));
        }

        if (CurrentData.ContentNode[FicheRandoData.TripType.Value] != null)
        {
            Sprite lImage = null;
            string lText = LanguageManager.GetValue("TypeTrajet_Boucle");

            // Icons come from the style named "BikeType", looked up with keys from the journey
            // style class.
            Style lBikeStyle = Style.GetStyle("BikeType");

            // Matching is exact and case-sensitive. Any value other than "aller_simple" or
            // "aller_retour", including "boucle" or an empty string, shows the loop text and icon.
            switch (CurrentData.ContentNode[FicheRandoData.TripType.Value].Value)
            {
                case "aller_simple":
                    lText = LanguageManager.GetValue("TypeTrajet_Simple");
                    lImage = lBikeStyle.GetSprite(EVLAVAN_JourneyStyle.AllerSimple);
                    break;
                case "aller_retour":
                    lText = LanguageManager.GetValue("TypeTrajet_AR");
                    lImage = lBikeStyle.GetSprite(EVLAVAN_JourneyStyle.AllerRetour);
                    break;
                default:
                    lText = LanguageManager.GetValue("TypeTrajet_Boucle");
                    lImage = lBikeStyle.GetSprite(EVLAVAN_JourneyStyle.Boucle);
                    break;
            }

            EVLAVAN_ImageAndText lInfo = ((GameObject)Instantiate(Resources.Load(cImageAndTextPrefab))).GetComponent<EVLAVAN_ImageAndText>();

            lInfo.SetImageAndText(lText, lImage, currentStyle.GetString(EVLAVAN_FicheCircuitStyle.GridItemStyle));

            lInfo.transform.SetParent(lInfosBloc);
        }

        if (CurrentData.ContentNode[FicheRandoData.Elevation.Value] != null)
        {
            string lUnit = " m";
            string lInfoString = CurrentData.ContentNode[FicheRandoData.Elevation.Value].Value;
            Sprite lImage = currentStyle.GetSprite(EVLAVAN_FicheCircuitStyle.DeniveleIcon);

            // A blank elevation on a Track is replaced with the rounded altitude range. For
            // example, 412.6 − 180.2 = 232.4, which shows as "232 m". Otherwise a blank value
            // shows only " m".
            if (string.IsNullOrEmpty(lInfoString.Trim()) && CurrentData.MapObject != null)
            {
                if (CurrentData.MapObject is Track)
                    lInfoString = Mathf.RoundToInt((CurrentData.MapObject as Track).maxAltitude - (CurrentData.MapObject as Track).minAltitude).ToString();
            }

            EVLAVAN_ImageAndText lInfo = ((GameObject)Instantiate(Resources.Load(cImageAndTextPrefab))).GetComponent<EVLAVAN_ImageAndText>();

            lInfo.SetImageAndText(lInfoString + lUnit, lImage, currentStyle.GetString(EVLAVAN_FicheCircuitStyle.GridItemStyle));

            lInfo.transform.SetParent(lInfosBloc);
        }
    }
    private void SetLabels(Transform lInfosBloc)
    {
        // Each entry of "labels" is a style name. Names that Style.GetStyle does not resolve are
        // skipped, and resolved ones add a cell in array order.
        var lLabelsNode = CurrentData.ContentNode["labels"];

        if (lLabelsNode != null)
        {
            for (int i = 0; i < lLabelsNode.Count; ++i)
            {
                string lStyleName = lLabelsNode[i];

                Style lLabelStyle = Style.GetStyle(lStyleName);

                if (lLabelStyle != null)
                {
                    string lText = lLabelStyle.GetString(LabelStyle.Text);
                    Sprite lImage = lLabelStyle.GetSprite(LabelStyle.Icon);

                    EVLAVAN_ImageAndText lInfo = ((GameObject)Instantiate(Resources.Load(cImageAndTextPrefab))).GetComponent<EVLAVAN_ImageAndText>();

                    lInfo.SetImageAndText(lText, lImage, currentStyle.GetString(EVLAVAN_FicheCircuitStyle.GridItemStyle));
                    lInfo.transform.SetParent(lInfosBloc);
                }
            }
        }
    }
    private void SetQRCompagnon(Transform QRBloc)
    {
        Button lAddressButton = QRBloc.Find("Adresse").GetComponent<Button>();

        // Coordinates are read from the behaviour's world node, not the content node. The first
        // entry's first two numbers are treated as a Lambert-93 pair and converted to WGS84.
        var lCoordsNode = CurrentData.Behaviour.WorldNode["coordinates"];
        string URL;

        if (lCoordsNode != null)
        {
            JSONNode lCoords = lCoordsNode[0];

            GPSCoords lCoor = new GPSCoords(lCoords[0].AsFloat, lCoords[1].AsFloat);
            lCoor = Conversion.Lambert93ToWGS84(lCoor);

            string lHeaderURL = "geo:";

            // The URI is built as "geo:" + y + "," + x, each formatted with six decimals. Any
            // comma that a culture's formatting produces is turned into a dot, so 45.1234567
            // becomes "45.123457".
            URL = lHeaderURL + string.Format("{0:0.000000}", lCoor.ToVector2().y).Replace(',', '.') + "," + string.Format("{0:0.000000}", lCoor.ToVector2().x).Replace(',', '.');

            lAddressButton.onClick.AddListener(delegate { OpenQRCompagnon(URL, currentStyle.GetString(EVLAVAN_FicheCircuitStyle.QRStyle_geo)); });
            lAddressButton.transform.Find("Logo").GetComponent<Image>().sprite = currentStyle.GetSprite(EVLAVAN_FicheCircuitStyle.ItineraireIcon);

            string lInfoString = CurrentData.ContentNode[EVLAVAN_FicheCircuitData.Departure.Value];
            TextMeshProUGUI lInfo = lAddressButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();

            // When the departure text is empty, only the text is hidden; the address button stays
            // active.
            if (!string.IsNullOrEmpty(lInfoString))
            {
                lInfo.text = lInfoString;
            }
            else
            {
                lInfo.gameObject.SetActive(false);
            }
        }
        else
        {
            lAddressButton.gameObject.SetActive(false);
        }

        string pdfURL = CurrentData.ContentNode[EVLAVAN_FicheCircuitData.pdf.Value].Value;
        string gpxURL = CurrentData.ContentNode[EVLAVAN_FicheCircuitData.gpx.Value].Value;

        GameObject lCompagnonBloc = QRBloc.Find("Compagnon").gameObject;

        // The download button shows if either the pdf or the gpx URL is present. Its popup prefers
        // the pdf, as OpenQRCompagnon picks the second URL only when the first is empty.
        if (!string.IsNullOrEmpty(pdfURL) || !string.IsNullOrEmpty(gpxURL))
        {
            lCompagnonBloc.transform.Find("Logo").GetComponent<Image>().sprite = currentStyle.GetSprite(EVLAVAN_FicheCircuitStyle.DownloadIcon);
            lCompagnonBloc.GetComponent<Button>().onClick.AddListener(delegate { OpenQRCompagnon(pdfURL, currentStyle.GetString(EVLAVAN_FicheCircuitStyle.QRStyle_pdf), gpxURL, currentStyle.GetString(EVLAVAN_FicheCircuitStyle.QRStyle_gpx)); });
        }
        else
        {
            lCompagnonBloc.SetActive(false);
        }
    }


    /// <summary>
    /// The popup shows one URL with its style: the first one, or the second when the first is empty.
    /// </summary>
    private void OpenQRCompagnon(string URL, string styleName, string URL2 = null, string styleName2 = null)
    {
        // The popup is instantiated without a parent. For example, an empty pdf with gpx "x.gpx"
        // gives a popup showing "x.gpx" in the gpx style.
        GameObject qrpopup = ((GameObject)Instantiate(Resources.Load("QRPopup")));
        QRPopup popupContainer = qrpopup.GetComponent<QRPopup>();

        if (string.IsNullOrEmpty(URL))
        {
            URL = URL2;
            styleName = styleName2;
        }
        popupContainer.SetQR(URL, styleName, "");
    }


    /// <summary>
    /// Progress is elapsed time divided by 0.2, so the slide lasts about 0.2 s. Vector2.Lerp clamps
    /// past 1, and the assignments after the loop snap the panel to zero. OnOpen reads lDescBloc,
    /// which is set only once Initializing has reached SetDescription.
    /// </summary>
    public IEnumerator OnOpen()
    {
        float lStartTime = Time.time;
        float lTime = 0;
        while (lTime < 1f)
        {
            lTime = ((Time.time - lStartTime) / 0.2f);
            RectTr.offsetMin = Vector2.Lerp(new Vector2(-500f, 0f), Vector2.zero, lTime);
            RectTr.offsetMax = Vector2.Lerp(new Vector2(-500f, 0f), Vector2.zero, lTime);
            yield return null;
        }

        RectTr.offsetMin = Vector2.zero;
        RectTr.offsetMax = Vector2.zero;
        if (CurrentData.MapObject != null)
        {
            CurrentData.MapObject.SetMode(1);
        }
        lDescBloc.SetScrollBar(1);
    }

    /// <summary>
    /// This mirrors OnOpen over 0.2 s, ending at -500. It then undoes the SetTrack from Init and
    /// destroys the sheet. Destroy takes effect at the end of the frame, so the final yield still
    /// runs.
    /// </summary>
    public IEnumerator OnClose()
    {
        float lStartTime = Time.time;
        float lTime = 0;
        while (lTime < 1f)
        {
            lTime = ((Time.time - lStartTime) / 0.2f);
            RectTr.offsetMin = Vector2.Lerp(Vector2.zero, new Vector2(-500f, 0f), lTime);
            RectTr.offsetMax = Vector2.Lerp(Vector2.zero, new Vector2(-500f, 0f), lTime);
            yield return null;
        }

        RectTr.offsetMin = new Vector2(-500f, 0f);
        RectTr.offsetMax = new Vector2(-500f, 0f);

        SimulationModule lModule;

        if (BaseApplication.GetModule<SimulationModule>(out lModule))
        {
            lModule.UnsetTrack( CurrentData);
        }

        if (gameObject != null)
            Destroy(gameObject);

        yield return null;
    }

    public void Select(DataNode pNode) { }

    public void Deselect(DataNode pNode) { }
}
