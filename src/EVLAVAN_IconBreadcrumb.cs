/*
 * Renders one clickable breadcrumb entry. Init finds its child parts by path, colours them from
 * the given style, shows the node name, and makes a click navigate to that node. OnClose destroys
 * the entry at once.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EVLAVAN_IconBreadcrumb : MonoBehaviour, IMenu<EVLAVAN_IconBreadcrumbStyle, EVLAVAN_IconBreadcrumbData>
{
    public RectTransform RectTr { get; set; }
    public DataNode CurrentData { get; set; }
    public bool IsSelected { get; set; }
    public bool IsPopup { get { return false; } }

    public Image icon;
    public RawImage background;
    public RawImage outline;
    public TextMeshProUGUI text;

    public int maxTextLength = 20;

    public void Init(DataNode data, Transform parent, Style style)
    {
        CurrentData = data;
        // The prefab must contain RawImage, RawImage/Background/Icon and Separator children, or
        // Find returns null and Init fails.
        icon = transform.Find("RawImage/Background/Icon").GetComponent<Image>();
        text = GetComponentInChildren<TextMeshProUGUI>();
        background = transform.Find("RawImage").GetComponent<RawImage>();
        transform.SetParent(parent, false);

        icon.sprite = style.GetSprite(EVLAVAN_IconBreadcrumbStyle.Icon);
        icon.color = style.GetColor(EVLAVAN_IconBreadcrumbStyle.IconColor);
        background.color = style.GetColor(EVLAVAN_IconBreadcrumbStyle.BackgroundColor);
        text.color = style.GetColor(EVLAVAN_IconBreadcrumbStyle.TextColor);

        this.text.text = data.Name;
        // The listener captures data, so each entry navigates to the node it was built for.
        GetComponent<Button>().onClick.AddListener(() =>
        {
            BaseApplication.GetInstance().MenuMgr.NavigateTo(data);
        });

        Image sep = transform.Find("Separator").GetComponent<Image>();
        // A separator appears only for URLs of more than four parts. "/a/b/c/d" splits into 5
        // parts and shows one; "/a/b/c" splits into 4 and hides it.
        if (data.Url.Split('/').Length > 4)
        {
            sep.gameObject.SetActive(true);

            sep.sprite = style.GetSprite(EVLAVAN_IconBreadcrumbStyle.SeparatorIcon);

            sep.color = style.GetColor(EVLAVAN_IconBreadcrumbStyle.SeparatorColor);

        }
        else
        {
            sep.gameObject.SetActive(false);
        }
    }

    public IEnumerator OnClose()
    {
        Destroy(gameObject);
        yield break;
    }

    public IEnumerator OnOpen()
    {
        yield break;
    }

    public void Select(DataNode pNode)
    {
    }

    public void Deselect(DataNode pNode)
    {
    }
}
