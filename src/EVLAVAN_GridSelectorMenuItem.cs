/*
 * Renders one grid item from a DataNode and a Style. Init caches the Text, background Image and
 * Icon children, copies the node's Url and name, and applies the style's background, sprite and
 * icon colour. Select and Deselect swap the background between the selected and normal style
 * colours and set the node's MapObject to mode 1 or 0. Init must run first, because both of them
 * read the cached style and images.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EVLAVAN_GridSelectorMenuItem : MonoBehaviour, IMenu<EVLAVAN_GridSelectorMenuItemStyle, EVLAVAN_GridSelectorMenuItemData>
{
    private Image mImg;
    private Image mBackground;
    private Text mNameTxt;

    private Style currentStyle;

    private GameObject separator;

    #region properties

    public DataNode CurrentData { get; set; }
    public string Url { get; set; }
    public RectTransform RectTr { get; set; }
    public bool IsPopup { get { return false; } }
    public bool IsSelected { get; set; }
    public bool IsBreadcrumb { get; set; }

    #endregion

    #region interface IMenu implementation

    public void Init(DataNode pData, Transform pParent, Style pStyle)
    {
        CurrentData = pData;
        currentStyle = pStyle;
        RectTr = GetComponent<RectTransform>();
        mNameTxt = transform.Find("Text").GetComponent<Text>();
        mBackground = transform.GetComponent<Image>();
        mImg = transform.Find("Icon").GetComponent<Image>();

        Url = pData.Url;
        mNameTxt.text = pData.Name;

        //Metro generale set
        mBackground.color = pStyle.GetColor(EVLAVAN_GridSelectorMenuItemStyle.BackgroundColor);
        // ColorBlock is a struct, so it is copied, edited and assigned back. White in every state
        // leaves the button tint multiplying its target graphic by one, so the style's background
        // colour shows unchanged.
        ColorBlock buttonColors = GetComponent<Button>().colors;
        buttonColors.normalColor = Color.white;
        buttonColors.highlightedColor = Color.white;
        buttonColors.pressedColor = Color.white;
        buttonColors.selectedColor = Color.white;
        GetComponent<Button>().colors = buttonColors;

        mImg.sprite = currentStyle.GetSprite(EVLAVAN_GridSelectorMenuItemStyle.Image);
        mImg.color = currentStyle.GetColor(EVLAVAN_GridSelectorMenuItemStyle.Image_Color);
    }

    public System.Collections.IEnumerator OnOpen()
    {
        yield return null;
    }

    public void Select(DataNode pNode)
    {
        // The guard makes repeated Select calls no-ops, so MapObject only receives SetMode(1) on a
        // real change.
        if (IsSelected)
            return;

        IsSelected = true;
        mBackground.color = currentStyle.GetColor(EVLAVAN_GridSelectorMenuItemStyle.BackgroundSelectedColor);
        if (CurrentData.MapObject != null)
        {
            CurrentData.MapObject.SetMode(1);
        }
    }

    //passe le parent reference mais ne sélectionne pas l'esclave afin que le reference soit plus gros
    public void SwitchToBreadcrumb()
    {
        // Only anchorMax changes: y 0.35 here against 0.30 in SwitchToMain gives the label a
        // taller area. A zero sizeDelta makes the rect fill its anchors exactly.
        RectTransform lTxtRT = mNameTxt.GetComponent<RectTransform>();
        lTxtRT.anchorMax = new Vector2(0.82f, 0.35f);
        lTxtRT.sizeDelta = Vector2.zero;
    }

    public void SwitchToMain()
    {
        RectTransform lTxtRT = mNameTxt.GetComponent<RectTransform>();
        lTxtRT.anchorMax = new Vector2(0.82f, 0.30f);
        lTxtRT.sizeDelta = Vector2.zero;
    }

    public void Deselect(DataNode pNode)
    {
        // This mirrors Select: unless the item is selected it returns at once, otherwise it
        // restores the normal background and sets MapObject mode 0.
        if (!IsSelected)
            return;
        IsSelected = false;
        ColorBlock buttonColors = GetComponent<Button>().colors;
        buttonColors.normalColor = Color.white;
        buttonColors.highlightedColor = Color.white;
        buttonColors.pressedColor = Color.white;
        buttonColors.selectedColor = Color.white;
        //Metro generale set
        mBackground.color = currentStyle.GetColor(EVLAVAN_GridSelectorMenuItemStyle.BackgroundColor);
        GetComponent<Button>().colors = buttonColors;
        if (CurrentData.MapObject != null)
        {
            CurrentData.MapObject.SetMode(0);
        }
    }
    #endregion

    #region coroutines

    /// <summary>
    /// This is virtual, unlike OnOpen, so a subclass can replace the close step; both only yield a
    /// single null.
    /// </summary>
    public virtual System.Collections.IEnumerator OnClose()
    {
        yield return null;
    }

    #endregion
}
