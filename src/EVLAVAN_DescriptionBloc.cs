/*
 * Shows a styled text bloc. A style chosen by name supplies the bloc colour, the text colour and
 * optional opening and closing quote images. The text is laid out at once so its height can be
 * measured. When a description is taller than its bloc, clicking the Box button copies the whole
 * bloc into a full-screen ClearPopup overlay, placed over the original, and OpenPopup grows the
 * copy to the full text height. The overlay's hidden close button or the copy's own Box button
 * starts ClosePopup, which shrinks the copy and then destroys the overlay; both animations run as
 * coroutines on the original bloc.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EVLAVAN_DescriptionBloc : MonoBehaviour
{
    private const string cDescriptionBlocPrefab = "EVLAVAN_DescriptionBloc";

    /// <summary>
    /// Both are filled by FindAndLinkObjects, and SetDescription reads them right after that call,
    /// so they stay unset until the first SetDescription.
    /// </summary>
    protected TextMeshProUGUI mDescTxt;
    protected Image mDescBloc;

    public static EVLAVAN_DescriptionBloc Create()
    {
        return Utils.CreateObjectWithComponent<EVLAVAN_DescriptionBloc>(cDescriptionBlocPrefab);
    }


    /// <summary>
    /// A quote image stays visible only when the style declares it and returns a non-null sprite;
    /// it then takes that sprite and QuoteColor, and in every other case its object is deactivated.
    /// </summary>
    protected void FindAndLinkObjects(Style ficheStyle)
    {
        if (ficheStyle.InfoExist(EVLAVAN_DescriptionStyle.openQuote))
        {
            Image imgBeforeQuote = transform.Find("Content/DescriptionText/BeforeQuote").GetComponent<Image>();
            if (ficheStyle.GetSprite(EVLAVAN_DescriptionStyle.openQuote) != null)
            {
                imgBeforeQuote.sprite = ficheStyle.GetSprite(EVLAVAN_DescriptionStyle.openQuote);
                imgBeforeQuote.color = ficheStyle.GetColor(EVLAVAN_DescriptionStyle.QuoteColor);
            }
            else
            {
                transform.Find("Content/DescriptionText/BeforeQuote").gameObject.SetActive(false);
            }
        }
        else
            transform.Find("Content/DescriptionText/BeforeQuote").gameObject.SetActive(false);
        if (ficheStyle.InfoExist(EVLAVAN_DescriptionStyle.closeQuote))
        {
            Image imgAfterQuote = transform.Find("Content/DescriptionText/AfterQuote").GetComponent<Image>();
            if (ficheStyle.GetSprite(EVLAVAN_DescriptionStyle.closeQuote) != null)
            {
                imgAfterQuote.sprite = ficheStyle.GetSprite(EVLAVAN_DescriptionStyle.closeQuote);
                imgAfterQuote.color = ficheStyle.GetColor(EVLAVAN_DescriptionStyle.QuoteColor);
            }
            else
            {
                transform.Find("Content/DescriptionText/AfterQuote").gameObject.SetActive(false);
            }
        }
        else
            transform.Find("Content/DescriptionText/AfterQuote").gameObject.SetActive(false);
        mDescTxt = transform.Find("Content/DescriptionText").GetComponent<TextMeshProUGUI>();
        // The bloc's own Image, whose rect height SetDescription compares with the text's height.
        mDescBloc = GetComponent<Image>();
    }

    public void SetDescription(string pTxt, string StyleName, bool isDescription = true)
    {
        if (isDescription)
        {
            // Only descriptions turn "<br/>" into line breaks; other text keeps it as written.
            pTxt = pTxt.Replace("<br/>", "\n");
        }
       
        Style ficheStyle = Style.GetStyle(StyleName);

        FindAndLinkObjects(ficheStyle);

        mDescBloc.color = ficheStyle.GetColor(EVLAVAN_DescriptionStyle.FicheBlocColor);
        mDescTxt.color = ficheStyle.GetColor(EVLAVAN_DescriptionStyle.FicheTextBlocColor);
        mDescTxt.text = pTxt;
        // Rebuilding now gives the text rect the height of the new text in this frame, so the
        // comparison below measures this text and not the previous layout.
        LayoutRebuilder.ForceRebuildLayoutImmediate(mDescTxt.GetComponent<RectTransform>());
        
        if (isDescription)
        {
            // Si bloc de description plus grand que l'affichage, ajout du "plus" pour afficher plus de description
            if (mDescTxt.GetComponent<RectTransform>().rect.height > mDescBloc.GetComponent<RectTransform>().rect.height)
            {
                (transform.Find("Box").GetComponent<Button>()).onClick.AddListener(() =>
                {
                    GameObject POPUP = Instantiate(Resources.Load("ClearPopup")) as GameObject;
                    RectTransform Rec = POPUP.GetComponent<RectTransform>();
                    Rec.transform.SetParent(BaseApplication.GetInstance().MainCanvas.transform);
                    Rec.offsetMin = Vector2.zero;
                    Rec.offsetMax = Vector2.zero;

                    // The copy keeps the text and colours; its scrollbar, scroll rect and shadow
                    // are removed so the expanded copy shows the text without scrolling.
                    GameObject newBloc = Instantiate(gameObject);

                    Destroy(newBloc.GetComponentInChildren<Scrollbar>());
                    Destroy(newBloc.GetComponentInChildren<ScrollRect>());
                    Destroy(newBloc.transform.Find("Shadow").gameObject);
                    GameObject separator = Instantiate(Resources.Load("Separator")) as GameObject;
                    separator.transform.SetParent(newBloc.transform);
                    newBloc.transform.SetParent(POPUP.transform);
                    // Places the copy over the original: a bottom-left world corner at (100, 200)
                    // with size (300, 50) gives a rect at (100, 250), and with pivot (0, 1) that
                    // point becomes the copy's top-left corner.
                    Rect pop = GetWorldRect(GetComponent<RectTransform>(), GetComponent<RectTransform>().sizeDelta);
                    RectTransform poprect = newBloc.GetComponent<RectTransform>();
                    poprect.anchoredPosition = Vector2.zero;
                    poprect.pivot = new Vector2(0, 1);
                    poprect.position = new Vector2(pop.x, pop.y);
                    poprect.sizeDelta = new Vector2(pop.width, pop.height);
                    newBloc.transform.Find("Box/Plus").GetComponent<TextMeshProUGUI>().text = "-";
                    // Growth keeps the width and goes to the height of the text's parent plus one
                    // unit.
                    StartCoroutine(OpenPopup(poprect, new Vector2(pop.width, pop.height), new Vector2(pop.width, this.mDescTxt.transform.parent.GetComponent<RectTransform>().sizeDelta.y + 1)));
                    Rec.Find("HiddenCloseButton").GetComponent<Button>().onClick.AddListener(() =>
                    {

                        // Removing the hidden button first marks the popup as closing, which the
                        // Box handler below checks so one popup is not closed twice.
                        Destroy(Rec.Find("HiddenCloseButton").GetComponent<Button>().gameObject);
                        StartCoroutine(ClosePopup(poprect, new Vector2(pop.width, pop.height)));

                    });
                    newBloc.transform.Find("Box").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        // Already closing: the hidden close button is gone.
                        if (Rec.Find("HiddenCloseButton") == null) return;
                        Destroy(Rec.Find("HiddenCloseButton").GetComponent<Button>().gameObject);
                        StartCoroutine(ClosePopup(poprect, new Vector2(pop.width, pop.height)));

                    });
                });
            }
            else
            {
                transform.Find("Box").gameObject.SetActive(false);

            }
        }
        else
        {
            transform.Find("Box").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Unity lists world corners starting from the bottom-left, so adding size.y to that corner
    /// gives the top-left y; the given size is used as the rect's width and height.
    /// </summary>
    public static Rect GetWorldRect(RectTransform rt, Vector2 size)
    {
        Vector3[] corners = new Vector3[4];
        rt.GetWorldCorners(corners);
        Vector3 topLeft = corners[0];
        topLeft.y += size.y;
        return new Rect(topLeft, size);
    }
    /// <summary>
    /// Lasts 0.3 seconds of Time.time; Vector2.Lerp clamps its factor, so the last frame, where
    /// lTime reaches or passes 1, sets exactly fullSize.
    /// </summary>
    public IEnumerator OpenPopup(RectTransform RectTr, Vector2 baseSize, Vector2 fullSize)
    {
        float lStartTime = Time.time;
        float lTime = 0;
        while (lTime < 1)
        {
            lTime = (Time.time - lStartTime) / 0.3f;
            RectTr.sizeDelta = Vector2.Lerp(baseSize, fullSize, lTime);
            yield return null;
        }
    }

    /// <summary>
    /// Shrinks back from the current size and then destroys the ClearPopup overlay along with the
    /// bloc copy it holds.
    /// </summary>
    public IEnumerator ClosePopup(RectTransform RectTr, Vector2 baseSize)
    {
        float lStartTime = Time.time;
        float lTime = 0;
        // Starting from the current size lets a close during OpenPopup shrink from wherever the
        // opening had reached.
        Vector2 fullSize = new Vector2(RectTr.sizeDelta.x, RectTr.sizeDelta.y);
        while (lTime < 1)
        {
            lTime = (Time.time - lStartTime) / 0.3f;
            RectTr.sizeDelta = Vector2.Lerp(fullSize, baseSize, lTime);
            yield return null;
        }
        try
        {
            // RectTr's parent is the ClearPopup overlay created in SetDescription, so the copy
            // goes with it.
            Destroy(RectTr.parent.gameObject);
        }
        catch { }

    }

    /// <summary>
    /// Sets the first Scrollbar found under the bloc, inactive ones included.
    /// </summary>
    public void SetScrollBar(int value)
    {
        gameObject.GetComponentInChildren<Scrollbar>(true).value = value;
    }
}
