/*
 * Builds a tab bar. Each AddOnglet call creates a title button from a prefab under Onglets_Titles,
 * moves the given content under Onglets_Content/Content and records the pair in Onglets. Awake
 * must run first, because it finds both sections and creates the dictionary. UpdateCanvas shows
 * the selected tab's highlight and content, hides every other tab's, swaps the title text colours
 * and sets the first scrollbar found to 1.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EVLAVAN_FicheOnglets : MonoBehaviour
{
    private const string titlePrefab = "EVLAVAN_FicheOngletTitle";
    private const string cBackground = "Background";
    private const string cInnerColor = "InnerColor";
    private const string cOuterColor = "OuterColor";


    private GameObject selected;
    /// <summary>
    /// Black counts as unset here: AddOnglet replaces both text colours from the style while
    /// TextSelect is still black.
    /// </summary>
    private Color TextSelect = Color.black;

    /// <summary>
    /// Maps each title object to its highlight background and its content object.
    /// </summary>
    private Dictionary<GameObject, (GameObject, GameObject)> Onglets;

    private Color TextNormal = Color.black;

    private GameObject TitlesSection;
    private GameObject ContentSection;
    RectTransform RectTr;



    public void Awake()
    {
        RectTr = gameObject.GetComponent<RectTransform>();
        TitlesSection = transform.Find("Onglets_Titles").gameObject;
        ContentSection = transform.Find("Onglets_Content/Content").gameObject;
        Onglets = new Dictionary<GameObject, (GameObject, GameObject)>();
    }

    public void AddOnglet(string Name, GameObject child, Style pStyle)
    {

        GameObject Title = Instantiate(Resources.Load(titlePrefab)) as GameObject;
        Title.GetComponentInChildren<TextMeshProUGUI>().text = Name;
        // The first tab added becomes selected, so the UpdateCanvas call at the end shows it.
        if (selected == null)
        {
            selected = Title;
        }

        Title.GetComponent<Button>().onClick.AddListener(() => {
            // Passes the event system's currently selected object, which after a click is the
            // clicked title; Select ignores anything not in Onglets.
            Select(EventSystem.current.currentSelectedGameObject);
            });

        GameObject separator = Title.transform.Find(cBackground).gameObject;
        // The colours are read only while TextSelect is still black, so the first tab's style
        // normally sets them for all tabs.
        if (TextSelect == Color.black)
        {
            TextSelect = pStyle.GetColor(EVLAVAN_FicheOngletsStyle.TextSelectedColor);
            TextNormal = pStyle.GetColor(EVLAVAN_FicheOngletsStyle.TextColor);
        }

        // Sets the first Image found on this object or its children, again on every call.
        GetComponentInChildren<Image>().color = pStyle.GetColor(EVLAVAN_FicheOngletsStyle.Color);

        Image image = separator.transform.Find(cInnerColor).GetComponent<Image>();
        Image background = separator.transform.Find(cOuterColor).GetComponent<Image>();
        image.color = pStyle.GetColor(EVLAVAN_FicheOngletsStyle.SelectedColor);
        background.color = pStyle.GetColor(EVLAVAN_FicheOngletsStyle.BCKGColor);

        Title.transform.SetParent(TitlesSection.transform);
        Title.transform.SetAsLastSibling();
        // Index 2 is the first tab's slot. A tab at index 4 trims its own inner width to -2 and
        // the one at index 3 to -4, while a tab at index 3 leaves the first tab at -2.
        int index = Title.transform.GetSiblingIndex();
        if (index==2)
        {
            var rect = image.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(-2, rect.sizeDelta.y);
        }
        else
        {
            if(index-1 > 2)// on ne reduit le séparateur de l'onglet précédent que s'il n'est pas le premier onglet
            {
                var rect = TitlesSection.transform.GetChild(index - 1).gameObject.transform.Find(cBackground + "/" + cInnerColor).GetComponent<RectTransform>();
                rect.sizeDelta = new Vector2(-4, rect.sizeDelta.y);
            }
            var rect2 = separator.transform.Find(cInnerColor).GetComponent<RectTransform>();
            rect2.sizeDelta = new Vector2(-2, rect2.sizeDelta.y);
        }


        
        child.transform.SetParent(ContentSection.transform);

        Onglets.Add(Title, (separator, child));

        UpdateCanvas();


    }

    public void Select(GameObject toSelect)
    {
        if (Onglets.ContainsKey(toSelect))
        {
            selected = toSelect;
            UpdateCanvas();
        }
    }
    public void UpdateCanvas()
    {
        for (int i = 0; i < TitlesSection.transform.childCount; i++)
        {
            var ong = TitlesSection.transform.GetChild(i).gameObject;
            // Every title child not named Separator must be a key in Onglets, or the dictionary
            // lookup throws.
            if (ong.name != "Separator")
            {
                if (ong == selected)
                {
                    Onglets[ong].Item1.SetActive(true);
                    Onglets[ong].Item2.SetActive(true);
                    ong.GetComponentInChildren<TextMeshProUGUI>().color = TextSelect;
                }
                else
                {
                    Onglets[ong].Item1.SetActive(false);
                    Onglets[ong].Item2.SetActive(false);
                    ong.GetComponentInChildren<TextMeshProUGUI>().color = TextNormal;
                }
            }

        }
        this.gameObject.GetComponentInChildren<Scrollbar>().value = 1;
    }



}
