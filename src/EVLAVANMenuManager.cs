/*
 * Drives a two-screen Unity menu: a home screen that lists offices or shows a start button, and a
 * menu panel whose content, breadcrumbs and 3D map objects follow a url such as "/a/b/c". Setup
 * must run first, because it looks up the child objects the other methods use, applies the
 * "EVLAVANMenu" style and builds the office list. NavigateTo takes the navigating flag as a lock.
 * Its NavigatingTo coroutine then slides the home screen, shows the menu, moves the camera,
 * replaces the current menu, records a statistic, filters 3D objects and rebuilds the breadcrumbs
 * before releasing the lock. ShowHideMenu and RequestWrap read the same flag. RequestWrap and
 * RequestUnwrap switch the panel between a narrow layout and a full-width one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

//videos
using UnityEngine.Video;

public class EVLAVANMenuManager : MenuManager
{
    #region Attributes
    //components game objects
    private GameObject header;
        private GameObject headerLogo;
    private GameObject home;
    private GameObject tabs;
    private GameObject navigation;
    private GameObject menu;
    private GameObject SeparatorHome;
    private GameObject SeparatorMenu;
    private RectTransform firstMenu;

    //messageZone
    public RectTransform BreadcrumbZone;

    //home resources
    private Image startButton;
    private Image Logo;
    private GameObject partners;
    private RectTransform partnersMask = null;
    private Transform partnersButton;

    /// <summary>
    /// Children of the "offices" node, filled by CreateFirstMenus. It stays null when no offices
    /// exist, which NavigatingTo and HandleHome test before using it.
    /// </summary>
    private List<DataNode> mOfficesNodes;

    //state
    private bool menuIsVisible = true;
    /// <summary>
    /// Lock shared by NavigateTo, ShowHideMenu and RequestWrap: each starts its work only while
    /// this is false. NavigatingTo and SettingMenuVisibility release it when they finish.
    /// </summary>
    private bool navigating = false;
    /// <summary>
    /// Records which colour SetOpaque or SetTransparent applied last, so each acts only on a real
    /// change.
    /// </summary>
    private bool isOpaque;
    /// <summary>
    /// Office whose map point has the same GPS coordinate as ConfigurationManager.TabCoord, or null
    /// when none matches. SetOffice never draws it as an office marker.
    /// </summary>
    private DataNode youAreHere;

    //menuPart
    public DataNode NodeToShow;

    private ScrollRect ContentScroll;
    public RectTransform PanelZone;
    public RectTransform FullMenu;
    //menus
    private IMenu<InfosEnum, InfosEnum> mCurrentMenu;
    private IMenu<InfosEnum, InfosEnum> mSecondaryMenu;
    /// <summary>
    /// Breadcrumb items now on screen. UpdateBreadcrumbs keeps the items whose node is still on the
    /// path and closes the rest.
    /// </summary>
    private List<IMenu<InfosEnum, InfosEnum>> mBreadcrumbs = new List<IMenu<InfosEnum, InfosEnum>>();
    //showHide
    public Button ShowHide;
    /// <summary>
    /// Set to true only while UpdateMenus runs.
    /// </summary>
    private bool mUpdatingMenus = false;

    //Spectate
    bool IsWrap;
    #endregion

    /// <summary>
    /// Finds every child object by its hierarchy path, so renaming or moving one of them in the
    /// scene makes Find return null and the following access fail. SetStyles must stay after these
    /// lookups because it writes to the objects they fill.
    /// </summary>
    public override void Setup()
    {
        home = transform.Find("Home").gameObject;
        menu = transform.Find("Menu").gameObject;
        tabs = transform.Find("Menu/Tabs/Panel/DynamicZone/ScrollView_DynamicPart").gameObject;
        header = transform.Find("Menu/Header").gameObject;
        headerLogo = header.transform.Find("Image").gameObject;
        navigation = transform.Find("Menu/Header/NavigationButtons").gameObject;

        startButton = transform.Find("Home/Start").GetComponent<Image>();
        firstMenu = transform.Find("Home/FirstMenu").GetComponent<RectTransform>();

        Logo = transform.Find("Home/LogoMask/Logo").GetComponent<Image>();
        partners = transform.Find("PartnersPart").gameObject;
        partnersMask = transform.Find("PartnersPart/PartnersMask").GetComponent<RectTransform>();
        partnersButton = transform.Find("PartnersPart/PartnersButton");
        SeparatorHome = transform.Find("Menu/Header/Separator").gameObject;
        SeparatorMenu = transform.Find("Home/LogoMask/Separator").gameObject;

        ContentScroll = tabs.GetComponent<ScrollRect>();

        BreadcrumbZone = transform.Find("Menu/Tabs/Panel/BreadcrumbZone").GetComponent<RectTransform>();

        // Empty rather than "/" so that a first NavigateTo("/") differs from CurrentUrl and is not
        // dropped as a repeat.
        CurrentUrl = "";

        navigation.transform.Find("HomeButton").GetComponent<Button>().onClick.AddListener(() => BaseApplication.GetInstance().MenuMgr.NavigateTo("/"));
        navigation.transform.Find("BackButton").GetComponent<Button>().onClick.AddListener(() => GoBack());
        ShowHide.onClick.AddListener(() => ShowHideMenu());
        //homePart

        startButton.GetComponent<Button>().onClick.AddListener(() => OnStartClick());
        SetStyles();


        // With at least one office child, the home screen shows a list of offices instead of the
        // start button. Otherwise the start button leads straight to the season menu.
        DataNode offices = DataManager.GetInstance().GetNode("offices");
        if (offices != null && offices.Children.Count > 0)
        {
            startButton.gameObject.SetActive(false);
            firstMenu.gameObject.SetActive(true);
            CreateFirstMenus(offices);
        }
        else
        {
            startButton.gameObject.SetActive(true);
            firstMenu.gameObject.SetActive(false);
        }

        PanelZone = transform.Find("Menu/Tabs").GetComponent<RectTransform>();
    }

    /// <summary>
    /// Builds one home-screen button per office and opens it at once. A click both starts the
    /// season menu through OnStartClick and, through SetOffice, makes the office the reference for
    /// ordering and for the camera.
    /// </summary>
    private void CreateFirstMenus(DataNode pOffices)
    {
        Transform lContent = transform.Find("Home/FirstMenu/Viewport/Content");
        Debug.Log("item :" + lContent);
        mOfficesNodes = pOffices.Children;

        IMenu<InfosEnum, InfosEnum> youAreHereMenu = null;
        for (int i = 0; i < mOfficesNodes.Count; i++)
        {
            // lNode is declared inside the loop body, so each click handler captures its own
            // office rather than the last one of the loop.
            DataNode lNode = mOfficesNodes[i];
            IMenu<InfosEnum, InfosEnum> lNewMenu = CreateFirstMenu(lNode, lContent, lNode.Behaviour.MenuItemTemplate, lNode.Behaviour.MenuItemStyle, false);
            StartCoroutine(lNewMenu.OnOpen());
            //ajouter le lien
            lNewMenu.RectTr.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnStartClick();
                SetOffice(lNode);
            });

            //repérer office le plus proche pour pointage ici
            Point p = (lNode.MapObject as Point);
            // The office whose point lies exactly at the configured coordinate is marked and
            // selected. If several match, the last one wins.
            if (p.GPSCoord.Equals(ConfigurationManager.TabCoord))
            {
                youAreHere = lNode;
                youAreHereMenu = lNewMenu;
                youAreHereMenu.Select(youAreHere);
            }
        }

        if (youAreHereMenu != null)
        {
            // Moved to the top of the list once every office has been created.
            youAreHereMenu.RectTr.SetAsFirstSibling();
        }

        // Removing the reference office before drawing keeps it out of the "offices" 3D group.
        // When no office matched, youAreHere is null and no office is removed.
        mOfficesNodes.Remove(youAreHere);

        //afficher les noeuds
        BaseApplication.GetInstance().Disp3D.AddGroup("offices", mOfficesNodes);
        BaseApplication.GetInstance().Disp3D.ShowData(mOfficesNodes, "offices");
    }

    /// <summary>
    /// Makes pNode the ordering reference for EVLAVAN_PagedMenu and hides every office marker. It
    /// then redraws only pNode, unless pNode is the reference office, and sends the camera to view
    /// it.
    /// </summary>
    private void SetOffice(DataNode pNode)
    {
        EVLAVAN_PagedMenu.orderingRef = pNode;
        //cacher les anciens
        BaseApplication.GetInstance().Disp3D.HideData(mOfficesNodes, "offices");
        //afficher le nouveau sauf s'il s'agit de l'office de référence
        if (pNode != youAreHere)
        {
            BaseApplication.GetInstance().Disp3D.ShowData(pNode, false, false, "offices");
        }
        CameraManager lCamera = BaseApplication.GetInstance().CameraMgr;

        Vector3 lPosition = pNode.MapObject.GetCamPositionToViewObject();
        lCamera.GoTo(lPosition, false);
    }

    /// <summary>
    /// The loop never breaks, so the tabs scroll view takes the height of its last active child.
    /// The Menu layout is then rebuilt at once so the new height applies this frame.
    /// </summary>
    private void UpdateSizesAndVisibility()
    {
        Transform activeZone = null;
        for (int i = 0; i < tabs.transform.childCount; i++)
        {
            if (tabs.transform.GetChild(i).gameObject.activeSelf)
            {
                activeZone = tabs.transform.GetChild(i);
            }
        }
        if (activeZone != null)
        {
            tabs.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, activeZone.GetComponent<RectTransform>().rect.height);
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(transform.Find("Menu").GetComponent<RectTransform>());
    }

    /// <summary>
    /// Retranslates the fixed labels, then asks for navigation to the root. That request is dropped
    /// if a navigation already holds the lock.
    /// </summary>
    public override void UpdateLanguage()
    {
        transform.Find("Home/Start/Text").GetComponent<Text>().text = LanguageManager.GetValue("Main_Start");
        transform.Find("PartnersPart/PartnersButton/Text").GetComponent<Text>().text = LanguageManager.GetValue("Main_Partners");
        transform.Find("Home/SeasonToggle/Ete").GetComponent<Text>().text = LanguageManager.GetValue("Main_Summer");
        transform.Find("Home/SeasonToggle/Hiver").GetComponent<Text>().text = LanguageManager.GetValue("Main_Winter");

        transform.Find("Menu/Header/NavigationButtons/HomeButton/Text").GetComponent<Text>().text = LanguageManager.GetValue("Main_Home");
        transform.Find("Menu/Header/NavigationButtons/BackButton/Text").GetComponent<Text>().text = LanguageManager.GetValue("Main_Back");
        NavigateTo("/");
    }

    // Update is called once per frame
    protected void Update()
    {
        base.Update();
    }

    private void SetStyles()
    {
        Style lStyle = Style.GetStyle("EVLAVANMenu");
        //background
        home.GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.HomeBackgroundColor);
        menu.GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.HomeBackgroundColor);
        // When the background colour's alpha equals 255, the materials on menu and home are
        // removed. SetOpaque uses the same test to skip its work.
        if (lStyle.GetColor(EVLAVANMenuStyle.HomeBackgroundColor).a == 255)
        {
            menu.GetComponent<Image>().material = null;
            home.GetComponent<Image>().material = null;
        }
        menu.transform.Find("Tabs/Panel").GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.HomeBackgroundColor);
        menu.transform.Find("Tabs/Panel/DynamicZone/ScrollView_DynamicPart").GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.HomeBackgroundColor);

        //Navigation
        navigation.GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.navigationButtonBorderColor);

        //naviationButtonsText
        navigation.transform.Find("HomeButton/Text").GetComponent<Text>().color = lStyle.GetColor(EVLAVANMenuStyle.TextButtonsColor);
        navigation.transform.Find("BackButton/Text").GetComponent<Text>().color = lStyle.GetColor(EVLAVANMenuStyle.TextButtonsColor);
        navigation.transform.Find("HomeButton/Image").GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.navigationButtonBackgroundColor);
        navigation.transform.Find("BackButton/Image").GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.navigationButtonBackgroundColor);
        navigation.transform.Find("HomeButton").GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.navigationBackgroundColor);
        navigation.transform.Find("BackButton").GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.navigationBackgroundColor);

        Image lIcon = navigation.transform.Find("HomeButton/Image/Icon").GetComponent<Image>();
        lIcon.sprite = lStyle.GetSprite(EVLAVANMenuStyle.home);
        lIcon.color = lStyle.GetColor(EVLAVANMenuStyle.homeColor);
        Image lIcon2 = navigation.transform.Find("BackButton/Image/Icon").GetComponent<Image>();
        lIcon2.sprite = lStyle.GetSprite(EVLAVANMenuStyle.back);
        lIcon2.color = lStyle.GetColor(EVLAVANMenuStyle.backColor);

        //separator
        SeparatorHome.transform.Find("FirstColor").GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.MainColor);
        SeparatorHome.transform.Find("SecondColor").GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.SecondColor);
        SeparatorMenu.transform.Find("FirstColor").GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.MainColor);
        SeparatorMenu.transform.Find("SecondColor").GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.SecondColor);

        //header
        header.transform.Find("Image").GetComponent<Button>().onClick.AddListener(() => BaseApplication.GetInstance().MenuMgr.NavigateTo("/"));
        header.transform.Find("Image").GetComponent<Image>().sprite = lStyle.GetSprite(EVLAVANMenuStyle.header);

        // When the style has no headerHeight entry, the header is zero units high.
        float size = 0f;
        if (lStyle.InfoExist(EVLAVANMenuStyle.headerHeight))
        {
            size = lStyle.GetFloat(EVLAVANMenuStyle.headerHeight);
        }

        Vector2 lHeaderSizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, size);
        // The component's top anchor is lowered by the header's share of the screen. A 100-unit
        // header on a 1080-pixel-high resolution gives 1 - 100/1080 ≈ 0.907.
        Vector2 lMenuAnchorMax = new Vector2(0, 1 - (size / Screen.currentResolution.height));

        header.GetComponent<RectTransform>().sizeDelta = lHeaderSizeDelta;
        this.GetComponent<RectTransform>().anchorMax = lMenuAnchorMax;

        //homeParts
        Logo.sprite = lStyle.GetSprite(EVLAVANMenuStyle.logo);
        Logo.transform.parent.GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.HomeBackgroundColor);
        if (lStyle.InfoExistAndNotNullOrEmpty(EVLAVANMenuStyle.partenaire))
        {
            Sprite lPartnerLogo = lStyle.GetSprite(EVLAVANMenuStyle.partenaire);
            partnersMask.GetChild(0).GetComponent<Image>().sprite = lPartnerLogo;

            // A partner image whose texture height is a multiple of 145 (145, 290, ...) gets no
            // open/close button, and its mask is fixed at 145 units high. Any other height gets
            // the button. The button toggles the mask between 100 and 530 units through
            // DisplayPartners and HidePartners.
            bool noBandeau = (lPartnerLogo.texture.height % 145) == 0;
            if (noBandeau)
            {
                partnersButton.gameObject.SetActive(false);
                transform.Find("PartnersPart/Space").gameObject.SetActive(false);
                partnersMask.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 145);
            }
            else
            {
                partnersButton.GetComponent<Button>().onClick.AddListener(() => OnClickPartnersButton());
                partnersButton.GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.partnersColor);
                partnersButton.GetComponentInChildren<Text>().color = lStyle.GetColor(EVLAVANMenuStyle.partners_fgColor);
            }
        }
        else
        {
            // Without a partner sprite, the partner area is hidden except for the footer logo.
            partnersButton.gameObject.SetActive(false);
            transform.Find("PartnersPart/Space").gameObject.SetActive(false);
            partnersMask.gameObject.SetActive(false);
            transform.Find("PartnersPart/Bandeau").gameObject.SetActive(false);
        }
        transform.Find("PartnersPart/ByEvlarel").GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.byEvlarelBCKGColor);
        transform.Find("PartnersPart/ByEvlarel/Logo").GetComponent<Image>().sprite = lStyle.GetSprite(EVLAVANMenuStyle.byEvlarel);


        startButton.transform.Find("Image").GetComponent<Image>().sprite = lStyle.GetSprite(EVLAVANMenuStyle.startArrow);
        if(startButton != null)
        {
            startButton.color = lStyle.GetColor(EVLAVANMenuStyle.startColor);
        }
    }

    /// <summary>
    /// Switches menu and header to the opaque colour and drops the menu material. Nothing happens
    /// when the menu is already opaque or when the normal background alpha equals 255.
    /// SetTransparent restores only the menu colour and leaves the header colour and the menu
    /// material as they are.
    /// </summary>
    public void SetOpaque()
    {
        if (!isOpaque)
        {
            Style lStyle = Style.GetStyle("EVLAVANMenu");
            if (lStyle.GetColor(EVLAVANMenuStyle.HomeBackgroundColor).a == 255) return;

            WrapArrow.SetOpaqueState();
            menu.GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.BackgroundColorOpaque);
            menu.GetComponent<Image>().material = null;
            header.GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.BackgroundColorOpaque);
            isOpaque = true;
        }
    }

    public void SetTransparent()
    {
        if (isOpaque)
        {
            isOpaque = false;
            Style lStyle = Style.GetStyle("EVLAVANMenu");
            WrapArrow.SetTransparentState();
            menu.GetComponent<Image>().color = lStyle.GetColor(EVLAVANMenuStyle.HomeBackgroundColor);
        }
    }

    //- Logo stuff -------------------------------------------------------------

    private void UpdateLogoWithSeason()
    {
        // Chooses header and logo sprites for the selected season. A sprite is replaced only when
        // its style entry exists and is non-empty, so a season without its own images keeps
        // whatever is already shown.
        Style lStyle = Style.GetStyle("EVLAVANMenu");
        switch (Season.selectedSeason)
        {
            case SeasonEnum.SUMMER:
                if (lStyle.InfoExist(EVLAVANMenuStyle.header) && !string.IsNullOrEmpty(lStyle.GetString(EVLAVANMenuStyle.header)))
                {
                    header.transform.Find("Image").GetComponent<Image>().sprite = lStyle.GetSprite(EVLAVANMenuStyle.header);
                }
                if (lStyle.InfoExist(EVLAVANMenuStyle.logo) && !string.IsNullOrEmpty(lStyle.GetString(EVLAVANMenuStyle.logo)))
                {
                    Logo.sprite = lStyle.GetSprite(EVLAVANMenuStyle.logo);
                }
                break;
            case SeasonEnum.WINTER:
                if (lStyle.InfoExist(EVLAVANMenuStyle.header_winter) && !string.IsNullOrEmpty(lStyle.GetString(EVLAVANMenuStyle.header_winter)))
                {
                    header.transform.Find("Image").GetComponent<Image>().sprite = lStyle.GetSprite(EVLAVANMenuStyle.header_winter);
                }
                if (lStyle.InfoExist(EVLAVANMenuStyle.logo_winter) && !string.IsNullOrEmpty(lStyle.GetString(EVLAVANMenuStyle.logo_winter)))
                {
                    Logo.sprite = lStyle.GetSprite(EVLAVANMenuStyle.logo_winter);
                }
                break;
        }

    }

    /// <summary>
    /// Listeners are removed before the animation, so a second click cannot start another one.
    /// DisplayPartners adds the close handlers only after the mask has finished growing to 500 by
    /// 530. OnClosePartners and HidePartners mirror this, so the button alternates between opening
    /// and closing.
    /// </summary>
    private void OnClickPartnersButton()
    {
        partnersButton.GetComponent<Button>().onClick.RemoveAllListeners();
        StartCoroutine(DisplayPartners());
    }

    private IEnumerator DisplayPartners()
    {
        UIAnim_ChangeSize lAnimPartnersSort = new UIAnim_ChangeSize(0.2f, partnersMask, new Vector2(500, 530));
        yield return StartCoroutine(lAnimPartnersSort.DoAnimation());

        partnersMask.GetComponentInChildren<Button>().onClick.AddListener(() => OnClosePartners());
        partnersButton.GetComponent<Button>().onClick.AddListener(() => OnClosePartners());
    }

    private void OnClosePartners()
    {
        partnersMask.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        partnersButton.GetComponent<Button>().onClick.RemoveAllListeners();
        StartCoroutine(HidePartners());
    }

    private IEnumerator HidePartners()
    {
        UIAnim_ChangeSize lAnimPartnersSort = new UIAnim_ChangeSize(0.2f, partnersMask, new Vector2(500, 100));
        yield return StartCoroutine(lAnimPartnersSort.DoAnimation());

        partnersButton.GetComponent<Button>().onClick.AddListener(() => OnClickPartnersButton());
    }

    /// <summary>
    /// Screen height minus the header's rect height, e.g. 1080 - 100 = 980 for a 100-unit header.
    /// </summary>
    public float MaxHeightForPanel
    {
        get
        {
            return Screen.height - header.GetComponent<RectTransform>().rect.height;
        }
    }

    public bool IsNavigating()
    {
        return navigating;
    }

    /// <summary>
    /// A url that names a point is replaced by its parent, so "/a/b/p" becomes "/a/b" and the map
    /// shows that parent's data. At the root, or for an unknown node, HideAllExcept and ShowData
    /// receive an empty list.
    /// </summary>
    private void Update3DObjectsVisibility(string url)
    {
        DataNode lNode = DataManager.GetInstance().GetNode(url);

        if (lNode != null && lNode.MapObject is Point)
        {
            DataNode lParent = DataManager.GetInstance().GetNode(url.Substring(0, url.LastIndexOf('/')));
            if (lParent != null)
            {
                url = lParent.Url;
                lNode = lParent;
            }
        }

        List<DataNode> lToDisplay = new List<DataNode>();

        if (url != "/" && lNode != null)
        {
            lToDisplay.AddRange(BaseApplication.GetInstance().Disp3D.GetShowData(lNode));
        }
        BaseApplication.GetInstance().Disp3D.HideAllExcept(lToDisplay);
        BaseApplication.GetInstance().Disp3D.ShowData(lToDisplay);
    }

    /// <summary>
    /// The camera moves only for known nodes that have a map object, and never for urls containing
    /// "webcam".
    /// </summary>
    private void MoveCameraToViewSelection(string url)
    {
        DataNode lNode = DataManager.GetInstance().GetNode(url);
        CameraManager lCamera = BaseApplication.GetInstance().CameraMgr;

        if (lNode != null && lNode.MapObject != null && !url.Contains("webcam"))
        {
            lCamera.GoTo(lNode.MapObject.GetCamPositionToViewObject());
        }
    }

    /// <summary>
    /// Toggles the menu unless a flag forces it. forceHide is applied last, so it wins when both
    /// flags are set. The call is ignored while navigating is true.
    /// </summary>
    public void ShowHideMenu(bool forceShow = false, bool forceHide = false)
    {
        if (navigating == false)
        {
            navigating = true;
            bool show = !menuIsVisible;
            if (forceShow) show = true;
            if (forceHide) show = false;
            StartCoroutine(SettingMenuVisibility(show));
        }
    }

    /// <summary>
    /// Slides FullMenu to x = 0 when shown or x = -1000 when hidden over 0.3 seconds, then swaps
    /// the button sprite loaded from Resources. When the menu is already in the wanted state, it
    /// only releases the lock.
    /// </summary>
    private IEnumerator SettingMenuVisibility(bool show)
    {
        if (menuIsVisible == show)
        {
            navigating = false;
            yield break;
        }

        Vector3 goTo = FullMenu.anchoredPosition3D;
        goTo.x = show ? 0 : -1000;
        UIAnim_GoToPosition lAnim = new UIAnim_GoToPosition(0.3f, FullMenu, goTo);

        yield return lAnim.DoAnimation();
        menuIsVisible = show;
        ShowHide.image.sprite = Resources.Load<Sprite>(menuIsVisible ? "HideButton" : "ShowButton");
        navigating = false;
    }

    public override void NavigateTo(string url)
    {
        if (navigating == false)
        {
            navigating = true;
            StartCoroutine(NavigatingTo(url));
        }
    }

    private IEnumerator NavigatingTo(string url)
    {
        Debug.Log("Navigating to : " + url);
        #region ShortcutNavigations

        //si la navigation est saisie "retour"
        if (url == "back")
        {
            // GoBack goes through NavigateTo, so the lock must be released first or that call
            // would be dropped.
            navigating = false;
            GoBack();
            yield break;
        }
        //si on precise l'url en cours
        if (url == CurrentUrl)
        {
            navigating = false;
            yield break;
        }

        // si on precise l'office en cours
        DataNode lNode = DataManager.GetInstance().GetNode(url);
        // An office url is not a page. From the root it selects that office and opens the season
        // menu, and anywhere else it is ignored. The lock is released before OnStartClick, whose
        // NavigateTo call would otherwise be dropped.
        if (mOfficesNodes != null)
        {
            if (mOfficesNodes.Contains(lNode))
            {
                navigating = false;
                //si on se trouve sur la page de choix d'office
                if (CurrentUrl == "/")
                {
                    //on déclare l'office en cours
                    SetOffice(lNode);
                    //on va à l'accueil
                    OnStartClick();
                }
                yield break;
            }
        }
        #endregion

        #region Update State
        //save the current url
        string saveURL = CurrentUrl;

        //initalisation of the url
        if (string.IsNullOrEmpty(url)) url = "/";
        // An empty url means the root. saveURL keeps the previous page for the popup case and for
        // the cleanup when returning to the root.
        CurrentUrl = url;

        // HandleHome runs alongside this coroutine and is not awaited, so the home slide and the
        // menu slide can overlap.
        StartCoroutine(HandleHome(url));
        // HandleHome has sent "/departement" on to home: that navigation carries on alone.
        if (url == "/departement")
        {
            yield break;
        }
        // This navigation holds the lock that ShowHideMenu checks, so the menu is shown here and
        // the lock, released at the end of the slide, is taken back.
        yield return SettingMenuVisibility(true);
        navigating = true;

        MoveCameraToViewSelection(url);

        // Every page change that reaches this point returns the panel to full width.
        RequestUnwrap();
        #endregion

        #region Update menus
        // A popup node opens over the main canvas and does not become the current page. CurrentUrl
        // is set back to the previous url for the 3D update below, then set to url again at the
        // end.
        if (lNode != null && IsPopupMenu(lNode))
        {
            IMenu<InfosEnum, InfosEnum> lPopup = CreateMenu(lNode, BaseApplication.GetInstance().MainCanvas.transform);
            yield return StartCoroutine(lPopup.OnOpen());
            CurrentUrl = saveURL;
        }
        else if (lNode != null)
        {
            yield return StartCoroutine(UpdateMenus(url));
        }

        StatisticModule lStatMod;
        // Only known nodes are counted, and only when a StatisticModule is registered.
        if (lNode != null && BaseApplication.GetModule(out lStatMod))
        {
            lStatMod.RegisterConsultation(lNode.Url);
        }
        #endregion

        #region Update Objects
        Update3DObjectsVisibility(CurrentUrl);
        #endregion

        #region Manage Vision Constraint
        CameraManager CamMg = BaseApplication.GetInstance().CameraMgr;
        // Waits frame by frame until the camera is back in Basic mode before the return-to-root
        // handling runs.
        while (CamMg.Mode != CamMode.Basic)
        {
            yield return null;
        }
        // On a return to the root from another page, a track drawn by the previous page is
        // removed. The camera is then centred on the you-are-here point at mid altitude: with
        // minAltitudeAboveTerrain 100 and maxAltitude 500, lAlt = 100 + 400/2 = 300.
        if (url == "/" && saveURL != "/")
        {
            DataNode lNodeToUnselect = DataManager.GetInstance().GetNode(saveURL);
            if (lNodeToUnselect != null && lNodeToUnselect.MapObject is Track)
            {
                SimulationModule lSim;
                BaseApplication.GetModule(out lSim);
                lSim.UnsetTrack(lNodeToUnselect);
            }
            //test position of centered on you are here
            YouAreHerePOI lHerePOI;
            if (BaseApplication.GetModule(out lHerePOI))
            {
                float lAlt = CamMg.minAltitudeAboveTerrain + (CamMg.maxAltitude - CamMg.minAltitudeAboveTerrain) / 2;
                Vector3 lPosition = CamMg.CenteringCoordsOn(lHerePOI.WorldCoordinates, lAlt);
                CamMg.GoTo(lPosition);
            }
        }
        #endregion

        // UpdateBreadcrumbs reads CurrentUrl, so it must hold url again before that call.
        CurrentUrl = url;
        yield return UpdateBreadcrumbs();
        navigating = false;
    }

    /// <summary>
    /// Opens the season menu: the first child of the "departement" node whose Id contains "ete", or
    /// "hiver" in winter. With no match, lNewURL stays empty, which NavigatingTo turns into "/"
    /// unless CurrentUrl is empty too.
    /// </summary>
    public void OnStartClick()
    {
        //menu Departement
        DataNode lDepartement = DataManager.GetInstance().GetNode("departement");
        string lNewURL = "";
        string lSeasonUrl = "ete";
        if (Season.selectedSeason == SeasonEnum.WINTER)
        {
            lSeasonUrl = "hiver";
        }
        for (int i = 0; i < lDepartement.Children.Count; i++)
        {
            if (lDepartement.Children[i].Id.Contains(lSeasonUrl))
            {
                lNewURL = lDepartement.Children[i].Url;
                break;
            }
        }
        NavigateTo(lNewURL);
    }

    /// <summary>
    /// An already wrapped object is unwrapped through RequestUnwrap. IsWrap is set first because
    /// RequestUnwrap acts only when it is true. Otherwise the narrow layout is applied only when no
    /// navigation runs and nothing is wrapped yet.
    /// </summary>
    public void RequestWrap(IWrappable wrapObject)
    {
        if (wrapObject.IsWrap)
        {
            IsWrap = true;
            RequestUnwrap(wrapObject);
        }
        else if (navigating == false && IsWrap == false)
        {
            IsWrap = true;
            //on enlève le fil si besoin
            DataNode lNode = DataManager.GetInstance().GetNode(CurrentUrl);
            // A track drawn for the current page is removed while the panel is wrapped, and
            // RequestUnwrap draws it again.
            if (lNode != null && lNode.MapObject is Track)
            {
                SimulationModule lSimMod;
                if (BaseApplication.GetModule(out lSimMod))
                {
                    lSimMod.UnsetTrack(lNode);
                }
            }

            //on met en place la camera (dans le cas ou on est dans un state vertical)
            if (BaseApplication.GetModule(out CamRotatorModule lCamRotMod))
            {
                lCamRotMod.Resize(new Vector2(1600, 45), new Vector2(125, 0));
            }
            // Widens the camera view rect now that the menu takes less room. RequestUnwrap
            // restores the rect that starts at x = 0.55 with width 0.4.
            BaseApplication.GetInstance().CameraMgr.SetRectView(new Rect(0.2f, 0.15f, 0.6f, 0.7f), new Rect(0.15f, 0.0f, 0.8f, 1f));

            //on remet les anciens options de navigations si necessaire
            navigation.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.2f);
            navigation.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

            headerLogo.SetActive(false);

            RectTransform lTransform = menu.GetComponent<RectTransform>();
            // The menu keeps its height and takes the width the wrapped object reports. The resize
            // and the object's Wrap run concurrently and are not awaited.
            UIAnim_ChangeSize lWrap = new UIAnim_ChangeSize(0.2f, lTransform, new Vector2(wrapObject.WrappedSize.x, lTransform.sizeDelta.y));
            StartCoroutine(lWrap.DoAnimation());
            StartCoroutine(wrapObject.Wrap());
        }
    }

    /// <summary>
    /// Reverses RequestWrap: it redraws the track, resizes the rotator, restores the camera rect
    /// and navigation anchors, shows the header logo and returns the menu to 1000 units wide.
    /// Without an argument it unwraps the first IWrappable found under the menu, if that one is
    /// wrapped. It does nothing unless IsWrap is true.
    /// </summary>
    public void RequestUnwrap(IWrappable wrapObject = null)
    {
        if (IsWrap)
        {
            IsWrap = false;
            //on refait apparaitre le fil si besoin 
            DataNode lNode = DataManager.GetInstance().GetNode(CurrentUrl);
            if (lNode != null && lNode.MapObject is Track)
            {
                SimulationModule lSimMod;
                BaseApplication.GetModule(out lSimMod);
                lSimMod.SetTrack(lNode);
            }

            BaseApplication.GetModule(out CamRotatorModule lCamRotMod);
            //on adapte le cercle de direction si besoin
            if (lCamRotMod != null)
            {
                lCamRotMod.Resize(new Vector2(920, 25), new Vector2(500, 0));
            }
            //on adapte les bornes au menu
            BaseApplication.GetInstance().CameraMgr.SetRectView(new Rect(0.55f, 0.1f, 0.4f, 0.8f), new Rect(0.55f, 0.0f, 0.4f, 1f));

            //on met les options de navigation en place
            navigation.GetComponent<RectTransform>().anchorMin = new Vector2(0.75f, 0.2f);
            navigation.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;


            headerLogo.SetActive(true);

            RectTransform lTransform = menu.GetComponent<RectTransform>();
            UIAnim_ChangeSize lWrap = new UIAnim_ChangeSize(0.2f, lTransform, new Vector2(1000, lTransform.sizeDelta.y));
            StartCoroutine(lWrap.DoAnimation());
            if (wrapObject != null)
                StartCoroutine(wrapObject.Unwrap());
            else
            {
                wrapObject = menu.GetComponentInChildren<IWrappable>();
                if (wrapObject != null && wrapObject.IsWrap)
                {
                    StartCoroutine(wrapObject.Unwrap());
                }
            }
            // Rebuilds the header layout at once so the moved navigation buttons and the shown
            // logo apply this frame.
            LayoutRebuilder.ForceRebuildLayoutImmediate(header.GetComponent<RectTransform>());
        }
    }

    private void GoBack()
    {
        // Goes up one level by cutting the url at its last slash. "/a/b" becomes "/a", and "/a"
        // becomes an empty url, which NavigatingTo maps to "/".
        NavigateTo(CurrentUrl.Substring(0, CurrentUrl.LastIndexOf('/')));
    }

    /// <summary>
    /// Decides whether home or menu is visible for url. Webcam urls leave the layout as it is, with
    /// the menu active. Only "/" shows home: entering slides home in from minus its own width (e.g.
    /// -800 to 0 for an 800-wide panel), and leaving slides it out the same way. No slide runs when
    /// the state does not change. Afterwards, partners and home are active only at the root, and
    /// the menu everywhere else.
    /// </summary>
    private IEnumerator HandleHome(string url)
    {
        menu.SetActive(true);
        if (url.StartsWith("/webcam"))
        {
            yield break;
        }
        // Redirects to the root. The lock held by the calling navigation is released so that this
        // NavigateTo can take it.
        if (url == "/departement")
        {
            navigating = false;
            NavigateTo("/");
            yield break;
        }

        bool wasActive = home.activeSelf;
        bool active = url == "/";

        if (active)
        {
            home.SetActive(active);
            ShowHideMenu(true);
            if (mOfficesNodes != null)
            {
                BaseApplication.GetInstance().Disp3D.ShowData(mOfficesNodes, "offices");
            }
        }

        if (wasActive != active)
        {
            RectTransform rTransform = home.GetComponent<RectTransform>();
            rTransform.anchoredPosition3D = Vector3.zero;

            Vector3 goToWhat = new Vector3(-rTransform.rect.width, 0, 0);
            if (active)
            {
                rTransform.anchoredPosition3D = goToWhat;
                goToWhat = Vector3.zero;
            }

            UIAnim_GoToPosition lAnimMove = new UIAnim_GoToPosition(0.2f, rTransform, goToWhat);

            yield return StartCoroutine(lAnimMove.DoAnimation());
        }

        partners.SetActive(active);
        home.SetActive(active);
        menu.SetActive(!active);
    }

    /// <summary>
    /// When CreateMenu returns a menu for the node, it replaces the panel content. Otherwise the
    /// parent's menu is opened, unless it is already the current one, and the node is selected in
    /// it. The current menu is closed before a new one opens, so only one sits in the scroll view.
    /// </summary>
    private IEnumerator UpdateMenus(string pURL)
    {
        mUpdatingMenus = true;

        NodeToShow = DataManager.GetInstance().GetNode(pURL);

        IMenu<InfosEnum, InfosEnum> lNewMenu = CreateMenu(NodeToShow, tabs.transform);

        //tu fais partie de ce menu ?
        if (lNewMenu != null)
        {
            yield return StartCoroutine(CloseMenu());
            yield return StartCoroutine(SetAndOpenNewMenu(lNewMenu));
        }
        //sinon affiche tes parents jusqu'à ce que ça marche ou que tu sois à la racine
        else
        {
            // The parent url is cut at the last slash, as in GoBack.
            DataNode lParent = DataManager.GetInstance().GetNode(pURL.Substring(0, pURL.LastIndexOf('/')));
            if (lParent != null && (mCurrentMenu == null || lParent != mCurrentMenu.CurrentData))
            {
                IMenu<InfosEnum, InfosEnum> lParentMenu = CreateMenu(lParent, tabs.transform);
                if (lParentMenu != null)
                {
                    yield return StartCoroutine(CloseMenu());
                    yield return StartCoroutine(SetAndOpenNewMenu(lParentMenu));
                }
            }
            //select the node to show
            if (mCurrentMenu != null)
            {
                mCurrentMenu.Select(NodeToShow);
            }
            GoBack();
            NodeToShow = lParent;
        }

        mUpdatingMenus = false;
    }

    private IEnumerator UpdateBreadcrumbs()
    {
        //on recupère les dataNodes à afficher dans le breadcrumbs
        string[] lURL = CurrentUrl.Split('/');
        List<DataNode> lToDisplay = new List<DataNode>();
        if (lURL.Length > 3)
        {
            string mixURL = lURL[0] + "/" + lURL[1] + "/" + lURL[2];
            for (int i = 3; i < lURL.Length; i++)
            {
                mixURL += "/" + lURL[i];
                DataNode lNode = DataManager.GetInstance().GetNode(mixURL);

                if (lNode != null)
                {
                    lToDisplay.Add(lNode);
                }
            }
        }

        //on supprime ceux qui ne sont plus utiles
        List<IMenu<InfosEnum, InfosEnum>> lToDelete = new List<IMenu<InfosEnum, InfosEnum>>();
        // Items whose node is still on the path are kept and struck from lToDisplay, so only
        // missing nodes get new items. The others are closed one after another and dropped.
        for (int i = 0; i < mBreadcrumbs.Count; i++)
        {
            if (!lToDisplay.Contains(mBreadcrumbs[i].CurrentData))
            {
                lToDelete.Add(mBreadcrumbs[i]);
            }
            else
            {
                lToDisplay.Remove(mBreadcrumbs[i].CurrentData);
            }
        }
        for (int i = 0; i < lToDelete.Count; i++)
        {
            yield return lToDelete[i].OnClose();
            mBreadcrumbs.Remove(lToDelete[i]);
            Debug.Log("close : " + lToDelete[i].CurrentData.Name);
        }
        //on crée et ajoute les manquants
        for (int i = 0; i < lToDisplay.Count; i++)
        {

            IMenu<InfosEnum, InfosEnum> lBread = CreateBreadcrumb(lToDisplay[i], BreadcrumbZone);

            if (lBread != null)
            {
                mBreadcrumbs.Add(lBread);
                yield return lBread.OnOpen();
                Debug.Log("Open : " + lBread.CurrentData.Name);
            }
            else
            {
                Debug.Log("Fail : " + lToDisplay[i]);
            }

        }

        // The zone is 100 units high with its separator when any item exists and 0 otherwise. Its
        // parent layout is rebuilt at once.
        BreadcrumbZone.Find("Separator").gameObject.SetActive(mBreadcrumbs.Count != 0);
        if (mBreadcrumbs.Count != 0)
        {
            BreadcrumbZone.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 100);
        }
        else
        {
            BreadcrumbZone.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(BreadcrumbZone.parent as RectTransform);
    }

    private IEnumerator SetAndOpenNewMenu(IMenu<InfosEnum, InfosEnum> lNewMenu)
    {
        // The new menu becomes the scroll view's content before it opens.
        mCurrentMenu = lNewMenu;
        ContentScroll.content = mCurrentMenu.RectTr;
        yield return StartCoroutine(mCurrentMenu.OnOpen());
    }

    private IEnumerator CloseMenu()
    {

        // Closes the current menu, then the secondary one, awaiting each. The scroll view gets the
        // fixed "Content" child back before both references are cleared.
        if (mCurrentMenu != null)
        {
            yield return StartCoroutine(mCurrentMenu.OnClose());
        }
        if (mSecondaryMenu != null)
        {
            yield return StartCoroutine(mSecondaryMenu.OnClose());
        }

        ContentScroll.content = tabs.transform.Find("Content") as RectTransform;

        mSecondaryMenu = null;
        mCurrentMenu = null;
    }
}
