/*
 * Fills and animates a detail card for one data entry, built from its JSON content. Init parents
 * and sizes the card, stores the data, then starts the Initializing coroutine. That coroutine
 * writes the title and description, builds the two tab panels, wires their buttons to TabClicked,
 * selects the first visible tab, loads the images and scrolls to the top. TabClicked, SetImages
 * and OnClose all look up child objects by path under scrollContent, so they rely on Init having
 * set it first. OnOpen and OnClose slide the card over 0.2 seconds, and OnClose also releases
 * thumbnail textures and destroys the card.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

using SimpleJSON;

/// <summary>
/// Gestion de l'affichage de la fiche site d'une entrée de la gridSelector
/// </summary>

public class EVLAVAN_FicheService : MonoBehaviour, IMenu<EVLAVAN_FicheServiceStyle, EVLAVAN_FicheServiceData>
{
    private Style currentStyle;                         // Le style courant
    /// <summary>
    /// Maps each visible tab button to its panel; TabClicked walks these keys to show one panel and
    /// hide the rest.
    /// </summary>
    private Dictionary<Button, RectTransform> panelsByButtons = new Dictionary<Button, RectTransform>();
    private RectTransform scrollContent;
    private ScrollRect scrollRct;
    private int currentMainImageIndex;

    public DataNode CurrentData { get; set; }
    public RectTransform RectTr { get; set; }
    public bool IsPopup => false;
    public bool IsSelected { get; set; }

    /// <summary>
    /// Initialisation de la fiche
    /// </summary>
	public void Init(DataNode pData, Transform pParent, Style pStyle)
    {
        ((EVLAVANMenuManager)BaseApplication.GetInstance().MenuMgr).SetOpaque();
        // Showing the same entry again leaves the card as it is, though the menu manager has
        // already been set opaque.
        if (pData == CurrentData) return;

        // crée le style
        currentStyle = pStyle;

        // l'elt de donnée
        CurrentData = pData;

        // Init runs before the coroutine, so RectTr, scrollRct and scrollContent must be set here
        // before Initializing reads them.
        RectTr = GetComponent<RectTransform>();

        // On se place dans le panel parent
        RectTr.SetParent(pParent);

        // On dimensionne la fiche dans son panel parent
        RectTr.offsetMin = new Vector2(0, 0);
        // Zero offsets on both corners make the card fill its new parent.
        RectTr.offsetMax = new Vector2(0, 0);

        // Reset des valeurs de l'échèle
        RectTr.localScale = Vector3.one;

        // Récup du scroll et de son contenu
        scrollRct = transform.Find("Scroll View").GetComponent<ScrollRect>();
        // These paths must match the prefab; a missing child makes Find return null and the next
        // call fails.
        scrollContent = transform.Find("Scroll View/Viewport/Content").GetComponent<RectTransform>();

        pStyle.GetColor(EVLAVAN_FicheStyle.FicheBackgroundColor);

        StartCoroutine(Initializing());
    }
    
    /// <summary>
    /// Highlights the clicked button with a coloured background and white text, resets the others
    /// to white with dark grey text, and shows only the panel mapped to the clicked button.
    /// </summary>
    private void TabClicked(Button pClickedButton)
    {
        // The content is rebuilt once with this vertical layout group disabled and once with it
        // enabled, so the sizes of the newly shown panel are recomputed before the group arranges
        // the panels.
        VerticalLayoutGroup itemLayout = scrollContent.Find("Tabs/TabPanels").GetComponent<VerticalLayoutGroup>();
        itemLayout.enabled = false;

        foreach (Button bt in panelsByButtons.Keys)
        {
            bool isActive = bt == pClickedButton;
            panelsByButtons[bt].gameObject.SetActive(isActive);
            bt.image.color = isActive ? new Color (241f/255f, 142f/255f, 0) : Color.white;
            bt.GetComponentInChildren<Text>().color = isActive ? Color.white : new Color(50f/255f, 50f/255f, 50f / 255f);
        }
        Utils.RebuildRecursivly(scrollContent);

        itemLayout.enabled = true;
        Utils.RebuildRecursivly(scrollContent);
    }

    private IEnumerator Initializing()
    {
        // Ces actions sont réalisées en premier pour des raisons de placement partiellement incorrect sur certains appareils
        SetHeaderAndDescription();
        Transform buttons = scrollContent.Find("Tabs/TabButtons");
        Transform panels = scrollContent.Find("Tabs/TabPanels");
        // Both builders may hide their button and panel when there is nothing to show, which is
        // why the loops below check activeSelf.
        SetServicesPanel(buttons.GetChild(0).GetComponent<Button>(), panels.GetChild(0));
        SetPracticesInfosPanel(buttons.GetChild(1).GetComponent<Button>(), panels.GetChild(1));
        // A fresh map drops any buttons registered by an earlier run.
        panelsByButtons = new Dictionary<Button, RectTransform>();

        for (int i = 0; i < 2; i++)
        {
            if (buttons.GetChild(i).gameObject.activeSelf)
            {
                Button lButt = buttons.GetChild(i).GetComponent<Button>();
                // lButt is declared inside the loop, so each listener captures its own button
                // instead of the last one.
                lButt.onClick.AddListener(() => { TabClicked(lButt); });
                RectTransform panel = panels.GetChild(i).GetComponent<RectTransform>();

                panelsByButtons.Add(lButt, panel);
            }
        }

        // Selects the first visible tab. The else branch is reached only when i is 1 and that
        // button is hidden, meaning neither tab was selected, so the whole tab area is hidden.
        for (int i = 0; i < 2; i++)
        {
            if (buttons.GetChild(i).gameObject.activeSelf)
            {
                TabClicked(buttons.GetChild(i).GetComponent<Button>());
                break;
            } 
            else if (i == 1)
            {
                buttons.gameObject.SetActive(false);
                panels.gameObject.SetActive(false);
            }

        }

        yield return SetImages();

        Utils.RebuildRecursivly(RectTr);
        // Waiting one frame lets the layout settle before the scroll is moved; a normalized
        // vertical position of 1 is the top.
        yield return null;
        scrollRct.verticalNormalizedPosition = 1;
    }

    private void SetHeaderAndDescription()
    {
        // Example of the text built below: languages [fr, en] give "<b>label : </b>fr, en".
        // Payment values then follow on a new line in the same form. The block is then prefixed
        // with a newline and appended to the card description.
        transform.Find("Header/TitleBloc/Name").GetComponent<Text>().text = CurrentData.Name;

        string extraData = "";
        if (CurrentData.ContentNode[EVLAVAN_FicheServiceData.languages.Value].Count > 0)
        {
            extraData = "<b>" + LanguageManager.GetValue("FicheService_Language") + " : </b>";
            for (int i = 0; i < CurrentData.ContentNode[EVLAVAN_FicheServiceData.languages.Value].Count; i++)
            {
                if (i != 0) {
                    extraData += ", ";
                }
                extraData += (string)CurrentData.ContentNode[EVLAVAN_FicheServiceData.languages.Value][i];
            }
        }

        if (CurrentData.ContentNode[EVLAVAN_FicheServiceData.payment.Value].Count > 0)
        {
            extraData += "\n<b>" + LanguageManager.GetValue("FicheService_Payment") + " : </b>";
            for (int i = 0; i < CurrentData.ContentNode[EVLAVAN_FicheServiceData.payment.Value].Count; i++)
            {
                if (i != 0)
                {
                    extraData += ", ";
                }
                extraData += (string)CurrentData.ContentNode[EVLAVAN_FicheServiceData.payment.Value][i];
            }
        }
        if (extraData != "")
        {
            extraData = "\n"+extraData;
        }
        scrollContent.Find("Description").GetComponent<Text>().text = (string)CurrentData.ContentNode[EVLAVAN_FicheServiceData.DescriptionCard.Value] + extraData;
    }
    /// <summary>
    /// Merges equipments and then services into one list, keeping their order and any duplicates,
    /// and adds one item per entry to the panel.
    /// </summary>
    private void SetServicesPanel(Button pRefButton, Transform panel)
    {
        // On fusion les deux liste de services/equipements
        List<string> lListFusion = new List<string>();

        if (CurrentData.ContentNode[EVLAVAN_FicheServiceData.equipments.Value] != null)
        {
            for (int i = 0; i < CurrentData.ContentNode[EVLAVAN_FicheServiceData.equipments.Value].Count; i++)
            {
                lListFusion.Add(CurrentData.ContentNode[EVLAVAN_FicheServiceData.equipments.Value][i].Value);
            }
        }
        if (CurrentData.ContentNode[EVLAVAN_FicheServiceData.services.Value] != null)
        {
            for (int i = 0; i < CurrentData.ContentNode[EVLAVAN_FicheServiceData.services.Value].Count; i++)
            {
                lListFusion.Add(CurrentData.ContentNode[EVLAVAN_FicheServiceData.services.Value][i].Value);
            }
        }
        // With no entries, the tab button and its panel are hidden so Initializing will not
        // register them.
        if (lListFusion.Count == 0)
        {
            pRefButton.gameObject.SetActive(false);
            panel.gameObject.SetActive(false);
            return;
        }
        for (int i = 0; i < lListFusion.Count; i++)
        {

            // A new instance is loaded from Resources for every entry and then parented to the
            // panel, so the panel's layout controls its placement.
            GameObject lServ = Instantiate(Resources.Load<GameObject>("EVLAVAN_FicheService_ServicesItem"));
            lServ.GetComponentInChildren<Text>().text = lListFusion[i];
            lServ.transform.SetParent(panel);
        }
    }

    private void SetPracticesInfosPanel(Button pRefButton, Transform panel)
    {
        // Mail and phone fill their own rows, and the shared Infos block stays visible if either
        // one has a value.
        bool mailIsSet = SetInfo(panel.Find("Infos/Mail").gameObject, CurrentData.ContentNode[EVLAVAN_FicheServiceData.mails.Value]);
        bool phoneIsSet = SetInfo(panel.Find("Infos/Phone").gameObject, CurrentData.ContentNode[EVLAVAN_FicheServiceData.phone.Value]);
        panel.Find("Infos").gameObject.SetActive(mailIsSet || phoneIsSet);

        string web = CurrentData.ContentNode[EVLAVAN_FicheServiceData.web.Value];
        bool webIsSet = !string.IsNullOrEmpty(web);

        panel.Find("Web").gameObject.SetActive(webIsSet);
        if(webIsSet)
        {
            panel.Find("Web/Web").GetComponentInChildren<Text>().text = web;
            Button webCode = panel.Find("Web/OpenQR").GetComponentInChildren<Button>();
            // The same string is passed as both the QR target and the displayed label.
            webCode.onClick.AddListener(() => { WebClick(web, web); });
        }

        string address = CurrentData.ContentNode[EVLAVAN_FicheServiceData.address.Value];
        bool addressIsSet = !string.IsNullOrEmpty(address);

        panel.Find("Adress").gameObject.SetActive(addressIsSet);
        if (addressIsSet)
        {
            panel.Find("Adress/Adress").GetComponentInChildren<Text>().text = address;
            // Two coordinates are read from the world data and converted from Lambert 93 to WGS84
            // before the geo: link is built.
            JSONNode coordinatesData = CurrentData.Behaviour.WorldNode["coordinates"];
            if (coordinatesData != null)
            {
                GPSCoords coords = new GPSCoords(coordinatesData[0].AsFloat, coordinatesData[1].AsFloat);
                coords = Conversion.Lambert93ToWGS84(coords);

                string localisation = "geo:";
                // The y component is written before x, each with six decimals, and commas are
                // replaced by dots so that locales with a decimal comma still produce a link such
                // as geo:45.123456,4.654321.
                string URL = localisation + string.Format("{0:0.000000}", coords.ToVector2().y).Replace(',', '.') + "," + string.Format("{0:0.000000}", coords.ToVector2().x).Replace(',', '.');

                Button mapCode = panel.Find("Adress/OpenQR").GetComponentInChildren<Button>();
                mapCode.onClick.AddListener(() => { AddressClick(URL, address); });
            }
            else
            {
                // Without coordinates the address text is still shown, but its QR button is
                // hidden.
                panel.Find("Adress/OpenQR").gameObject.SetActive(false);
            }
        }

        // The tab stays visible if at least one of mail, phone, web or address is set, and the
        // panel follows the button's state.
        pRefButton.gameObject.SetActive(mailIsSet || phoneIsSet || webIsSet || addressIsSet);
        panel.gameObject.SetActive(pRefButton.gameObject.activeSelf);
    }

    private void WebClick(string URL, string web)
    {
        // Creates a new popup from the QRPopup resource on every click. The third argument is the
        // instruction text shown with the code.
        GameObject QRPopup = Instantiate(Resources.Load("QRPopup")) as GameObject;
        QRPopup.GetComponent<QRPopup>().SetQR(URL, web,"Flashez ce QRCode pour vous rendre sur le site internet avec votre smartphone !");
    }
    private void AddressClick(string URL, string address)
    {
        GameObject QRPopup = Instantiate(Resources.Load("QRPopup")) as GameObject;
        QRPopup.GetComponent<QRPopup>().SetQR(URL, address,"");
    }
    /// <summary>
    /// Writes the value even when it is empty, then shows the block only for a non-empty value; it
    /// returns the block's own active flag, ignoring its parents.
    /// </summary>
    private bool SetInfo(GameObject bloc, string value)
    {
        bloc.GetComponentInChildren<Text>().text = value;
        bloc.SetActive(!string.IsNullOrEmpty(value));

        return bloc.activeSelf;
    }
    private void SetLocalizationPanel(Button pRefButton, Transform panel)
    {

    }
    
    /// <summary>
    /// The Images list of URLs is used first. Only when it is absent or empty does the code fall
    /// back to Medias, taking each item's url field. With neither, the media area is hidden and the
    /// coroutine ends.
    /// </summary>
    private IEnumerator SetImages()
    {
        Transform mediaPart = scrollContent.Find("MediaPart");

        List<string> imagesUrls = new List<string>();
        if (CurrentData.ContentNode[EVLAVAN_FicheServiceData.Images.Value] != null && CurrentData.ContentNode[EVLAVAN_FicheServiceData.Images.Value].Count > 0)
        {
            mediaPart.gameObject.SetActive(true);
            for (int i = 0; i < CurrentData.ContentNode[EVLAVAN_FicheServiceData.Images.Value].Count; i++)
            {
                imagesUrls.Add(CurrentData.ContentNode[EVLAVAN_FicheServiceData.Images.Value][i]);
            }
        } else if(CurrentData.ContentNode[EVLAVAN_FicheServiceData.Medias.Value] != null && CurrentData.ContentNode[EVLAVAN_FicheServiceData.Medias.Value].Count > 0)
        {
            mediaPart.gameObject.SetActive(true);
            for (int i = 0; i < CurrentData.ContentNode[EVLAVAN_FicheServiceData.Medias.Value].Count; i++)
            {
                
                imagesUrls.Add(CurrentData.ContentNode[EVLAVAN_FicheServiceData.Medias.Value][i][EVLAVAN_FicheServiceData.Medias_url.Value].Value);
            }
        }
        else
        {
            mediaPart.gameObject.SetActive(false);
            yield break;
        }

        // With exactly one image, there is no thumbnail grid. The description is moved into the
        // media area, anchored top right with a width of 560, so it sits beside the main image.
        if (imagesUrls.Count == 1)
        {
            Texture2D lTex = MediaManager.GetInstance().GetTexture(imagesUrls[0], FilterMode.Trilinear, TextureWrapMode.Clamp);
            SetMainImage(lTex);

            RectTransform descriptionRect = scrollContent.Find("Description").GetComponent<RectTransform>();
            descriptionRect.SetParent(scrollContent.Find("MediaPart"));
            Vector2 topRight = new Vector2(1, 1);
            descriptionRect.pivot = topRight;
            descriptionRect.anchorMin = descriptionRect.anchorMax = topRight;
            descriptionRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 560);
            descriptionRect.anchoredPosition3D = Vector3.zero;
        }
        else
        {
            Transform grid = mediaPart.Find("Grid");
            // At most 15 thumbnails are made, so 20 URLs give 15 thumbnails and 3 give 3. The loop
            // yields once per thumbnail, spreading the work over frames.
            for (int i = 0; i < imagesUrls.Count && i < 15; i++)
            {
                var thumbnail = Instantiate(Resources.Load<GameObject>("EVLAVAN_FicheService_ImgMask"));
                thumbnail.transform.SetParent(grid);

                Texture2D lTex = MediaManager.GetInstance().GetTexture(imagesUrls[i], FilterMode.Trilinear, TextureWrapMode.Clamp);

                var rawImg = thumbnail.GetComponentInChildren<RawImage>();
                rawImg.texture = lTex;
                Utils.FitRectTr(rawImg, thumbnail.GetComponent<RectTransform>());
                // lTex is declared inside the loop, so each thumbnail's listener shows its own
                // texture.
                thumbnail.GetComponent<Button>().onClick.AddListener(() => { SetMainImage(lTex); });

                // The first thumbnail also becomes the main image, so the main image area is never
                // left empty.
                if(i == 0)
                {
                    SetMainImage(lTex);
                }

                yield return null;
            }
        }
    }
    /// <summary>
    /// Puts the texture into the RawImage under MediaPart/Mask and fits it to the mask's rectangle.
    /// </summary>
    private void SetMainImage(Texture2D pTex)
    {
        RectTransform rect = scrollContent.Find("MediaPart/Mask").GetComponent<RectTransform>();
        RawImage img = rect.GetComponentInChildren<RawImage>();
        img.texture = pTex;
        Utils.FitRectTr(img, rect);
    }

    /// <summary>
    /// Animation d'ouverture de la fiche
    /// </summary>
    public IEnumerator OnOpen()
    {
        // Anim d'ouverture de la fiche
        float lStartTime = Time.time;
        float lTime = 0;

        while (lTime < 1)
        {
            // lTime is the elapsed fraction of 0.2 seconds. For example, 0.1 seconds gives 0.5,
            // and the loop ends once the value reaches 1.
            lTime = (Time.time - lStartTime) / 0.2f;

            RectTr.offsetMin = Vector2.Lerp(new Vector2(0, 0), new Vector2(0, 0), lTime);
            RectTr.offsetMax = Vector2.Lerp(new Vector2(0, 0), new Vector2(0, 0), lTime);

            yield return null;
        }
        RectTr.offsetMin = new Vector2(0, 0);
        RectTr.offsetMax = new Vector2(0, 0);

        // Once the card is open, the entry's map object is switched to AR mode.
        if (CurrentData.MapObject != null)
        {
            CurrentData.MapObject.SetMode(MapBaseObject.eMapMode.AR);
        }
    }
    /// <summary>
    /// Animation de fermeture de la fiche (glissement depuis le centre vers la gauche)
    /// </summary>
    public IEnumerator OnClose()
    {
        float lStartTime = Time.time;
        float lTime = 0;

        while (lTime < 1)
        {
            lTime = (Time.time - lStartTime) / 0.2f;

            // Over 0.2 seconds the card slides 500 units to the left; its offsets are reset
            // afterwards because the object is then destroyed.
            RectTr.offsetMin = Vector2.Lerp(new Vector2(0, 0), new Vector2(-500, 0), lTime);
            RectTr.offsetMax = Vector2.Lerp(new Vector2(0, 0), new Vector2(-500, 0), lTime);

            yield return null;
        }
        RectTr.offsetMin = new Vector2(0, 0);
        RectTr.offsetMax = new Vector2(0, 0);

        if (CurrentData.MapObject != null)
        {
            // The map object is switched back to Hybrid mode when the card closes.
            CurrentData.MapObject.SetMode(MapBaseObject.eMapMode.Hybrid);
        }

        Transform imagePanel = scrollContent.Find("MediaPart/Grid");
        scrollContent.Find("MediaPart/Mask").GetComponent<RectTransform>().GetComponentInChildren<RawImage>(true).texture = null;

        // Each thumbnail's texture is detached and then destroyed. The main image is only
        // detached, not destroyed.
        for (int i = 0; i < imagePanel.childCount; i++)
        {
            var t = imagePanel.GetChild(i).GetComponentInChildren<RawImage>().texture;
            imagePanel.GetChild(i).GetComponentInChildren<RawImage>().texture = null;

            Destroy(t);
        }

        // Asks the engine to free assets that are no longer referenced once the textures are
        // released.
        Resources.UnloadUnusedAssets();

        if (this.gameObject != null)
        {
            // Lance la destruction à la fin de l'anim
            Destroy(this.gameObject);
        }

        yield return null;
    }

    public void Select(DataNode pNode)
    {

    }

    public void Deselect(DataNode pNode)
    {

    }
}
