/*
 * Shows the children of a node as a drop-down grid of buttons that slides open and shut. Init
 * builds one entry per child and sizes the grid cells. OnOpen and OnClose animate the height
 * between 0 and 930 over duration seconds. After Init, hasUnwrapped ensures the manager is asked
 * to unwrap the owning breadcrumb at most once, whether the close starts from a button or from
 * OnClose.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EVLAVAN_WrappedArianne : MonoBehaviour, IMenu<EVLAVAN_WrappedArianneStyle, EVLAVAN_WrappedArianneData>
{
    public RectTransform RectTr { get; set; }
    public DataNode CurrentData { get; set; }
    public bool IsSelected { get; set; }
    public bool IsPopup { get { return false; } }

    public GameObject Prefab;
    public GameObject parent;
    public float duration = 0.5f;
    private GridLayoutGroup grid;
    [HideInInspector]
    public EVLAVAN_Arianne wrappable;


    private bool hasUnwrapped = false;


    public void Init(DataNode data, Transform pParent, Style pStyle)
    {
        // 930 over 4 children gives 232.5, capped at 200 below, as is the infinity given by no
        // children.
        float size = (930f) / data.Children.Count;
        CurrentData = data;
        RectTr = GetComponent<RectTransform>();
        transform.SetParent(pParent, false);
        // Height starts at 0 so that OnOpen can grow it; the width stays 250 throughout.
        RectTr.sizeDelta = new Vector2(250, 0);

        grid = GetComponentInChildren<GridLayoutGroup>();

        foreach (DataNode child in CurrentData.Children)
        {
            GameObject lEntry = Instantiate(Prefab);
            lEntry.transform.SetParent(parent.transform, false);
            // Each entry is styled from its child's own breadcrumb style, not from pStyle.
            lEntry.GetComponentInChildren<RawImage>().color = child.Behaviour.BreadcrumbStyle.GetColor(EVLAVAN_WrappedArianneStyle.Color);
            lEntry.GetComponentInChildren<Image>().sprite = child.Behaviour.BreadcrumbStyle.GetSprite(EVLAVAN_WrappedArianneStyle.Icon);
            lEntry.GetComponentInChildren<TextMeshProUGUI>().text = child.Name;
            lEntry.GetComponentInChildren<Button>().onClick.AddListener(() =>
            {
                BaseApplication.GetInstance().MenuMgr.NavigateTo(child.Url);
                // Set before RequestUnwrap so that a later OnClose does not ask again.
                hasUnwrapped = true;
                (BaseApplication.GetInstance().MenuMgr as EVLAVANMenuManager).RequestUnwrap(wrappable);
            });

        }

        if (size > 200)
        {
            grid.cellSize = new Vector2(200, 200);
        }
        else
        {
            grid.cellSize = new Vector2(size, size);
        }
        hasUnwrapped = false;
    }

    public IEnumerator OnClose()
    {
        float delta = 0;
        if (!hasUnwrapped)
        {
            hasUnwrapped = true;
            (BaseApplication.GetInstance().MenuMgr as EVLAVANMenuManager).RequestUnwrap(wrappable);
        }
        while (delta < 1f)
        {
            // With duration 0.5, a frame at 60 fps adds about 0.033, so the close takes about 30
            // frames. delta can pass 1, which is why the height is set to exactly 0 after the
            // loop.
            delta += Time.deltaTime / duration;
            RectTr.sizeDelta = new Vector2(250, (930) * (1-delta));
            yield return null;
        }
        RectTr.sizeDelta = new Vector2(250, 0);

        Destroy(gameObject);
    }

    public IEnumerator OnOpen()
    {
        float delta = 0;
        while (delta < 1f)
        {
            delta += Time.deltaTime / duration;
            RectTr.sizeDelta = new Vector2(250, (930) * delta);
            yield return null;
        }
        RectTr.sizeDelta = new Vector2(250, 930);

        // Set only once the list is fully open.
        GetComponentInChildren<Scrollbar>().value = 1;
    }

    public void Select(DataNode pNode)
    {
    }

    public void Deselect(DataNode pNode)
    {
    }
}
