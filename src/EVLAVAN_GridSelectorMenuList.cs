/*
 * Lays out a data node's children as a grid of pooled menu items inside a Unity UI panel, and
 * moves them between three layouts: a multi-row grid at open, a single row once something is
 * selected, and a single column when the panel is wrapped. Init attaches and styles the panel.
 * OnOpen then waits on CreateItems, which runs one CreateAllItems pass that creates a few items at
 * a time, and applies anchors through SetItemPosition. Select, Wrap and Unwrap change the panel
 * size and re-anchor the children from per-layout caches. Items come from the static MenuItemStock
 * pool, where an item counts as free while its CurrentData is null; OnClose frees them again by
 * nulling CurrentData before destroying the panel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class EVLAVAN_GridSelectorMenuList : MonoBehaviour, IMenu<EVLAVAN_GridSelectorMenuListStyle, EVLAVAN_GridSelectorMenuListData>, IWrappable
{
    #region Instance Variables

    /// <summary>
    /// Sizes given to RectTr.sizeDelta: initialSize in OnOpen and in Unwrap when nothing is
    /// selected, selectedSize in Select and in Unwrap when selected, and wrappedSize in Wrap.
    /// </summary>
    public Vector2 initialSize = new Vector2(1000, 930);
    public Vector2 selectedSize = new Vector2(1000, 220);
    private Vector2 wrappedSize = new Vector2(250, 930);

    public float AnimationTime = 0.2f;

    /// <summary>
    /// Items of this panel in creation order, cleared by Init, CreateAllItems and OnClose; Select,
    /// Deselect, Wrap and Unwrap walk this list.
    /// </summary>
    protected List<IMenu<InfosEnum,InfosEnum>> mCurrentItems = new List<IMenu<InfosEnum,InfosEnum>>();
    /// <summary>
    /// Filled by CreateAndOpenItem and read by Select to find the item for a node.
    /// </summary>
    protected Dictionary<DataNode, IMenu<InfosEnum,InfosEnum>> mCurrentItemsByData = new Dictionary<DataNode, IMenu<InfosEnum,InfosEnum>>();

    /// <summary>
    /// Each cache holds one (anchorMin, anchorMax) pair per child index, in normalized 0..1 panel
    /// coordinates, and is reused while its count equals transform.childCount.
    /// </summary>
    private List<(Vector2,Vector2)> InitialPositions = new List<(Vector2,Vector2)>();
    private List<(Vector2,Vector2)> SelectedPositions = new List<(Vector2,Vector2)>();
    private List<(Vector2,Vector2)> WrappedPositions = new List<(Vector2,Vector2)>();
    #endregion

    #region Public Members

    public DataNode CurrentData { get; set; }
    public RectTransform RectTr { get; set; }
    public bool IsPopup { get { return false; } }
    public bool IsSelected { get; set; }
    public bool ItemSelected = false;
    public Vector2 WrappedSize { get { return wrappedSize; } }
    public bool IsWrap { get { return isWrap; } }

    /// <summary>
    /// Upper bound on columns in the initial grid; a row can drop to one less so that the last row
    /// does not hold a single item.
    /// </summary>
    public static int MaxItemsInRow = 4;

    /// <summary>
    /// Both values are fractions of the panel, because they feed normalized anchors; each cell is
    /// padded by spacing on each side, so it costs spacing*2 per row or column.
    /// </summary>
    public static float margin = 0.01f;
    public static float spacing = 0.01f;
    /// <summary>
    /// Pool shared by every instance and keyed by template name; GetItem hands out an entry whose
    /// CurrentData is null.
    /// </summary>
    protected static Dictionary<string, List<IMenu<InfosEnum,InfosEnum>>> MenuItemStock = new Dictionary<string, List<IMenu<InfosEnum,InfosEnum>>>();

    #endregion

    #region Private members

    private bool isWrap = false;
    private Style _UsedStyle;
    /// <summary>
    /// Set true only when a CreateAllItems loop finishes; CreateItems waits on it and Select checks
    /// it.
    /// </summary>
    protected bool mItemCreated = false;
    /// <summary>
    /// Keeps CreateItems from starting a second CreateAllItems while one is running.
    /// </summary>
    private bool mCreatingItems = false;
    /// <summary>
    /// The node from the last Select that passed the same-node check; it is not cleared by
    /// Deselect.
    /// </summary>
    protected DataNode SelectedItem = null;
    /// <summary>
    /// Number of CreateAndOpenItem coroutines whose item OnOpen has not finished yet.
    /// </summary>
    protected int openItemCount = 0;

    #endregion

    #region Initialize

    /// <summary>
    /// Calling again with the current node returns early after the transparency call, so existing
    /// items and style stay as they are. Zero offsets stretch the panel to its parent's anchor
    /// area.
    /// </summary>
    public virtual void Init(DataNode pDesc, Transform pParent, Style pStyle)
    {
        (BaseApplication.GetInstance().MenuMgr as EVLAVANMenuManager).SetTransparent();
        if (pDesc == CurrentData)
            return;
        _UsedStyle = pStyle;
        if (pStyle.InfoExist(EVLAVAN_GridSelectorMenuListStyle.BackgroundColor))
        {
            GetComponent<Image>().color = pStyle.GetColor(EVLAVAN_GridSelectorMenuListStyle.BackgroundColor);
        }
        mCurrentItems.Clear();
        CurrentData = pDesc;
        
        RectTr = GetComponent<RectTransform>();
        RectTr.SetParent(pParent);
        RectTr.offsetMin = Vector2.zero;
        RectTr.offsetMax = Vector2.zero;
        RectTr.localScale = Vector3.one;
    }

    /// <summary>
    /// Starts one CreateAndOpenItem coroutine per sorted child and sets mItemCreated after the last
    /// one has been started, not after all of them have opened.
    /// </summary>
    protected virtual IEnumerator CreateAllItems()
    {
        mItemCreated = false;
        mCurrentItems.Clear();
        List<DataNode> lData = Sort();
        for (int i = 0; i < lData.Count; i++)
        {
            // An entry already in mCurrentItemsByData is skipped with a warning, since CreateAndOpenItem would
            // throw on the duplicate key; the map is never cleared here, so entries from earlier
            // calls also count as duplicates.
            if (mCurrentItemsByData.ContainsKey(lData[i]))
            {
                Debug.LogWarning("GridSelectorList : The same data is defined twice : " + lData[i].Url);
            }
            else
            {
                StartCoroutine(CreateAndOpenItem(lData[i]));
            }
            // Throttles creation to at most about six items opening at once; the loop resumes only
            // when running CreateAndOpenItem coroutines finish.
            while (openItemCount > 5)
                yield return null;
        }
        mItemCreated = true;
    }

    /// <summary>
    /// Orders children by the content field named in CurrentData's "key_order". It tries durations
    /// in minutes first, then floats, then plain strings, and items missing the field get -1 or ""
    /// so they sort first. ToList runs the lazy OrderBy inside each try, so conversion errors are
    /// caught there. Without "key_order" the children list is returned unsorted.
    /// </summary>
    private List<DataNode> Sort()
    {
        List<DataNode> children = CurrentData.Children;
        if (CurrentData.JSONNode["key_order"] != null)
        {
            string lOrderKey = CurrentData.JSONNode["key_order"];
            try //Integer OrderBy
            {
                children = children.OrderBy(lnode => lnode.ContentNode[lOrderKey] != null ? Utils.StrDurationToMinutes(lnode.ContentNode[lOrderKey]) : -1).ToList();
            }
            catch (System.Exception e) //Otherwise, try floats
            {
                Debug.Log(e.Message);
                try
                {
                    children = children.OrderBy(lnode => lnode.ContentNode[lOrderKey] != null ? lnode.ContentNode[lOrderKey].AsFloat : -1).ToList();
                }
                catch //Otherwise, sort in a string way.
                {
                    children = children.OrderBy(lnode => lnode.ContentNode[lOrderKey] != null ? lnode.ContentNode[lOrderKey].Value : "").ToList();
                }            
            }
        }
        return children;
    }

    /// <summary>
    /// The counter goes up before the item is created and down after its OnOpen completes, which is
    /// what the throttle in CreateAllItems waits on. Add throws if the node is already mapped.
    /// </summary>
    private IEnumerator CreateAndOpenItem(DataNode pNode)
    {
        openItemCount++;
        mCurrentItemsByData.Add(pNode, CreateItem(pNode));
        yield return StartCoroutine(mCurrentItemsByData[pNode].OnOpen());
        openItemCount--;
    }

    /// <summary>
    /// Reuses a free pooled item for the node's template, or instantiates one and registers it in
    /// the pool. The click listener is added only when the item is first made, so a pooled item
    /// keeps it; the lambda captures the item and reads its current CurrentData at click time.
    /// </summary>
    protected virtual IMenu<InfosEnum,InfosEnum> CreateItem(DataNode pNode)
    {
        IMenu<InfosEnum,InfosEnum> lItem = GetItem(pNode.Behaviour.MenuItemTemplate);
        if (lItem == null)
        {
            GameObject lObj;
            lItem = (IMenu<InfosEnum, InfosEnum>)Utils.CreateObjectWithInterface(pNode.Behaviour.MenuItemTemplate, typeof(IMenu<InfosEnum, InfosEnum>), out lObj);
            if (lObj.GetComponent<Button>() != null)
            {
                lObj.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnItemClick(lItem);
                });
            }
            // The key exists because GetItem adds it before searching.
            MenuItemStock[pNode.Behaviour.MenuItemTemplate].Add(lItem);
        }
        lItem.Init(pNode, this.transform,pNode.Behaviour.MenuItemStyle);

        // parent must be set after Init to account for the mandatory scroll area, etc...
        lItem.RectTr.SetParent(this.RectTr);
        // Sets a unit scale so the new parent does not carry over the template's scale.
        lItem.RectTr.localScale = Vector3.one;
        mCurrentItems.Add(lItem);
        return lItem;
    }

    /// <summary>
    /// Navigates by the URL of whatever node the item holds when clicked.
    /// </summary>
    private void OnItemClick(IMenu<InfosEnum,InfosEnum> pItem)
    {
        BaseApplication.GetInstance().MenuMgr.NavigateTo(pItem.CurrentData.Url);
    }

    /// <summary>
    /// Creates an empty pool list for an unseen template, then returns the first entry with no
    /// CurrentData, or null when every entry is in use.
    /// </summary>
    protected IMenu<InfosEnum,InfosEnum> GetItem(string pName)
    {
        if (!MenuItemStock.ContainsKey(pName))
            MenuItemStock.Add(pName, new List<IMenu<InfosEnum,InfosEnum>>());
        for (int i = 0; i < MenuItemStock[pName].Count; i++)
        {
            if (MenuItemStock[pName][i].CurrentData == null)
            {
                return MenuItemStock[pName][i];
            }
        }
        return null;
    }

    /// <summary>
    /// This method computes the coordinates of items.
    /// </summary>
    private List<(Vector2,Vector2)> GetItemInitialPositions()
    {
        // Make sure it hasnt been computed
        int lNbChild = transform.childCount;
        // Only the count is compared, so reordered or replaced children with the same count reuse
        // the old anchors.
        if(InitialPositions.Count == lNbChild)
            return InitialPositions;

        // Number if item in column and row
        int lItemInRow;
        int lItemInColumn;
        // Example: 9 children gives 3 columns' worth of rows (8/4+1=3); 9%3 is 0 so it stays 4 per
        // row. With 10 children, 10%3=1, so rows drop to 3 per row and 10/3+1=4 lines.
        if (lNbChild > MaxItemsInRow) // Multiline
        {
            lItemInRow = MaxItemsInRow;
            // Hard trying to get an division between lChildCount and lItemInRow without 1 as remainder. and by not changing lItemInRow
            lItemInColumn = (lNbChild - 1) / MaxItemsInRow; 
            lItemInColumn++;
            if (lNbChild % lItemInColumn == 1)
            {
                lItemInRow--;
                // Example with 5 children: the first rows value is 4/4+1=2, and 5%2=1, so rows
                // drop to 3 items and 5/3+1=2 lines.
                lItemInColumn = lNbChild / lItemInRow;
                lItemInColumn++;
            }
        }
        else // Oneline
        {
            // Up to MaxItemsInRow children sit on a single line.
            lItemInRow = lNbChild;
            lItemInColumn = 1;
        }

        // Populating positions. 
        // The idea is to multiply every column and rows by the max available size (defined by the space available), then by applying margins
        // When it ends, all is rescaled to fit in the square, and recentered.
        int lrow = 0;
        int lcolumn = 0;
        // Total padding fraction on each axis, spacing*2 per cell.
        Vector2 lPercentSize = new Vector2(lItemInRow*spacing*2, lItemInColumn*spacing*2);
        // Example with 12 children (4 per row, 3 rows): x=(1-(0.02+0.08))/4=0.225,
        // y=(1-(0.02+0.06))/3≈0.307, which the next lines clamp to 0.3.
        Vector2 lItemSize = new Vector2((1-(margin*2+lPercentSize.x))/lItemInRow, (1-(margin*2+lPercentSize.y))/lItemInColumn);
        // Items are held between 0.1 and 0.3 of the panel per axis. With many children the 0.1
        // floor can make the grid overflow the panel.
        if (lItemSize.x > 0.3f) lItemSize = new Vector2(0.3f, lItemSize.y);
        if (lItemSize.y > 0.3f) lItemSize = new Vector2(lItemSize.x, 0.3f);
        if (lItemSize.x < 0.1f) lItemSize = new Vector2(0.1f, lItemSize.y);
        if (lItemSize.y < 0.1f) lItemSize = new Vector2(lItemSize.x, 0.1f);

        List<(Vector2,Vector2)> lPositions = new List<(Vector2,Vector2)>();
        // Half of the vertical space left over, which shifts the grid down to center it; the
        // horizontal axis is not centered. For 3 rows of 0.3: (1-0.9-0.03-0.02-0.03)/2=0.01.
        float lDeltaMargin = (1-(lItemSize.y)*lItemInColumn-spacing*lItemInColumn-spacing*2-margin*lItemInColumn)/2f;
        for (int i = 0; i < lNbChild; i++)
        {
            // Row-major placement in sibling order: index 5 with 4 per row lands at row 1, column
            // 1.
            lrow = i / lItemInRow;
            lcolumn = i % lItemInRow;

            Vector2 lPosInGrid = new Vector2(spacing+margin+lcolumn*spacing*2,spacing+margin+lrow*spacing*2);
            // Anchor y grows upward, so the top is taken as 1 minus the distance from the top
            // edge. For row 1, column 1 of the 12-child grid, x=0.225+0.04=0.265.
            Vector2 lTopLeft = new Vector2(lcolumn*lItemSize.x + lPosInGrid.x, (1-(lrow*lItemSize.y + lPosInGrid.y + lDeltaMargin)));
            // Anchors are returned as (bottom-left, top-right); y runs from the top down, so min y
            // is lTopLeft.y minus the item height.
            Vector2 lAnchorMin = new Vector2(lTopLeft.x, lTopLeft.y-lItemSize.y);
            Vector2 lAnchorMax = new Vector2(lTopLeft.x+lItemSize.x, lTopLeft.y);
            lPositions.Add((lAnchorMin, lAnchorMax));
        }
        InitialPositions = lPositions;
        return lPositions;
    }

    /// <summary>
    /// Single-row layout. Width is held between 0.1 and 0.2 and height between 0.1 and 0.8, and the
    /// first column starts at x=0 with no margin. For 4 children: width=(1-0.06)/4=0.235, clamped
    /// to 0.2; height=(1-(0.02+0.03))=0.95, clamped to 0.8, spanning y 0.18 to 0.98.
    /// </summary>
    private List<(Vector2,Vector2)> GetItemSelectedPositions()
    {
        // Make sure it hasnt been computed
        int lNbChild = transform.childCount;
        if(SelectedPositions.Count == lNbChild)
            return SelectedPositions;

        // Number if item in column and row
        int lItemInRow = lNbChild;
        int lItemInColumn = 1;

        // Populating positions. 
        // The idea is to multiply every column and rows by the max available size (defined by the space available), then by applying margins
        int lrow = 0;
        int lcolumn = 0;
        Vector2 lPercentSize = new Vector2((lItemInRow-1)*spacing*2, margin+lItemInColumn*spacing*2);
        Vector2 lItemSize = new Vector2((1-lPercentSize.x)/lItemInRow, (1-(margin*2+lPercentSize.y))/lItemInColumn);
        if (lItemSize.x > 0.2f) lItemSize = new Vector2(0.2f, lItemSize.y);
        if (lItemSize.y > 0.8f) lItemSize = new Vector2(lItemSize.x, 0.8f);
        if (lItemSize.x < 0.1f) lItemSize = new Vector2(0.1f, lItemSize.y);
        if (lItemSize.y < 0.1f) lItemSize = new Vector2(lItemSize.x, 0.1f);

        List<(Vector2,Vector2)> lPositions = new List<(Vector2,Vector2)>();
        for (int i = 0; i < lNbChild; i++)
        {
            lrow = i / lItemInRow;
            lcolumn = i % lItemInRow;
            
            Vector2 lPosInGrid = new Vector2(lcolumn*spacing*2,spacing+margin+lrow*spacing*2);
            Vector2 lTopLeft = new Vector2(lcolumn*lItemSize.x + lPosInGrid.x, (1-(lrow*lItemSize.y + lPosInGrid.y)));
            Vector2 lAnchorMin = new Vector2(lTopLeft.x, lTopLeft.y-lItemSize.y);
            Vector2 lAnchorMax = new Vector2(lTopLeft.x+lItemSize.x, lTopLeft.y);
            lPositions.Add((lAnchorMin, lAnchorMax));
        }
        SelectedPositions = lPositions;
        return lPositions;
    }

    /// <summary>
    /// Single-column layout. Width is held between 0.1 and 0.8 and height between 0.1 and 0.2, with
    /// an extra 0.1 left inset. For 3 children: height=(1-(0.02+0.06))/3≈0.307, clamped to 0.2;
    /// width=0.96, clamped to 0.8, spanning x 0.12 to 0.92.
    /// </summary>
    private List<(Vector2,Vector2)> GetItemWrappedPositions()
    {
        // Make sure it hasnt been computed
        int lNbChild = transform.childCount;
        if(WrappedPositions.Count == lNbChild)
            return WrappedPositions;

        // Number if item in column and row
        int lItemInRow = 1;
        int lItemInColumn = lNbChild;

        // Populating positions. 
        // The idea is to multiply every column and rows by the max available size (defined by the space available), then by applying margins
        int lrow = 0;
        int lcolumn = 0;
        Vector2 lPercentSize = new Vector2(lItemInRow*spacing*2, lItemInColumn*spacing*2);
        Vector2 lItemSize = new Vector2((1-(margin*2+lPercentSize.x))/lItemInRow, (1-(margin*2+lPercentSize.y))/lItemInColumn);
        if (lItemSize.x > 0.8f) lItemSize = new Vector2(0.8f, lItemSize.y);
        if (lItemSize.y > 0.2f) lItemSize = new Vector2(lItemSize.x, 0.2f);
        if (lItemSize.x < 0.1f) lItemSize = new Vector2(0.1f, lItemSize.y);
        if (lItemSize.y < 0.1f) lItemSize = new Vector2(lItemSize.x, 0.1f);

        List<(Vector2,Vector2)> lPositions = new List<(Vector2,Vector2)>();
        for (int i = 0; i < lNbChild; i++)
        {
            lrow = i / lItemInRow;
            lcolumn = i % lItemInRow;
            
            Vector2 lPosInGrid = new Vector2(0.1f+spacing+margin+lcolumn*spacing*2,spacing+margin+lrow*spacing*2);
            Vector2 lTopLeft = new Vector2(lcolumn*lItemSize.x + lPosInGrid.x, (1-(lrow*lItemSize.y + lPosInGrid.y)));
            Vector2 lAnchorMin = new Vector2(lTopLeft.x, lTopLeft.y-lItemSize.y);
            Vector2 lAnchorMax = new Vector2(lTopLeft.x+lItemSize.x, lTopLeft.y);
            lPositions.Add((lAnchorMin, lAnchorMax));
        }
        WrappedPositions = lPositions;
        return lPositions;
    }

    /// <summary>
    /// Resets each child's size offset, scale and anchored position so that its rect matches its
    /// anchors, then applies the anchors in sibling order. Coordinates must hold at least
    /// childCount pairs, which the Get*Positions methods supply by building from the same count.
    /// All the work happens before the single yield break.
    /// </summary>
    private IEnumerator SetItemPosition(List<(Vector2,Vector2)> Coordinates)
    {
        int lNbChilds = this.transform.childCount;
        List<RectTransform> lRects = new List<RectTransform>();
        List<(Vector3,Vector3)> lAnchors = new List<(Vector3,Vector3)>();
        for(int lIndex = 0; lIndex < lNbChilds; lIndex++)
        {
            RectTransform lRect = this.transform.GetChild(lIndex).GetComponent<RectTransform>();
            lRect.sizeDelta = Vector2.zero;
            lRect.localScale = Vector2.one ;
            lRect.anchoredPosition = Vector2.zero;
            lAnchors.Add((lRect.anchorMin, lRect.anchorMax));
            lRects.Add(lRect);
        }
        for(int i = 0; i < lRects.Count; i++)
        {
            lRects[i].anchorMin = Coordinates[i].Item1;
            lRects[i].anchorMax = Coordinates[i].Item2;
            // Make then squared to preserve a fine ratio while keeping a coordinate-based pos
            if (lRects[i].rect.width > lRects[i].rect.height)
                lRects[i].sizeDelta = new Vector2(-(lRects[i].rect.width - lRects[i].rect.height), 0);
            else
                lRects[i].sizeDelta = new Vector2(0, -(lRects[i].rect.height - lRects[i].rect.width));

        }
        yield break;
    }

    #endregion

    #region Close Management

    public IEnumerator OnClose()
    {
        // Deselects every item (Deselect ignores its argument) before the panel slides away.
        Deselect(CurrentData);

            float lStartTime = Time.time;
            float lTime = 0;
            while (lTime < 1)
            {
                // Time is normalized over 0.2 s; Lerp clamps values past 1, and the assignments
                // after the loop set the exact end offset.
                lTime = (Time.time - lStartTime) / 0.2f;
                RectTr.offsetMin = Vector2.Lerp(Vector2.zero, new Vector2(-500, 0), lTime);
                RectTr.offsetMax = Vector2.Lerp(Vector2.zero, new Vector2(-500, 0), lTime);
                yield return null;
            }
            RectTr.offsetMin = new Vector2(-500, 0);
            RectTr.offsetMax = new Vector2(-500, 0);
        
        for (int i = 0; i < mCurrentItems.Count; i++)
        {
            StopCoroutine(mCurrentItems[i].OnOpen());
            // A null CurrentData marks the item as free for GetItem, so later panels can take it
            // from the pool.
            mCurrentItems[i].CurrentData = null;
            mCurrentItems[i].RectTr.SetParent(BaseApplication.GetInstance().MenuMgr.Trash);
        }

        mCurrentItems.Clear();

        // Needs a parent; a sibling named "Separator" is made fully transparent if it exists.
        Transform lSeparatorObj = transform.parent.Find("Separator");

        if(lSeparatorObj != null)
            lSeparatorObj.GetComponent<Image>().color = new Color(0,0,0,0);

        yield return null;
        Destroy(gameObject);
    }

    #endregion

    #region Open Management

    /// <summary>
    /// Positions are computed only after CreateItems reports every item as started, so childCount
    /// includes them.
    /// </summary>
    public IEnumerator OnOpen()
    {
        if (IsWrap)
            (BaseApplication.GetInstance().MenuMgr as EVLAVANMenuManager).RequestUnwrap(this);

        RectTr.sizeDelta = initialSize;
        yield return StartCoroutine(CreateItems());
        StartCoroutine(SetItemPosition(GetItemInitialPositions()));
        yield return null;
    }

    /// <summary>
    /// Forces a rebuild of the parent's layout every frame while waiting, and clears mCreatingItems
    /// once the pass is done.
    /// </summary>
    public IEnumerator CreateItems()
    {
        // A pass already running (Select while OnOpen creates the items) is waited for, not
        // started again.
        if (!mCreatingItems)
        {
            mCreatingItems = true;
            StartCoroutine(CreateAllItems());
        }
        while (!mItemCreated)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(RectTr.parent as RectTransform);
            yield return null;
        }
        mCreatingItems = false;
    }

    #endregion

    #region Select Management

    public void Select(DataNode pNode)
    {
        // Item creation is started (or joined, when OnOpen's is running) but not awaited here; the
        // positions below may be computed on a partial child count.
        if (!mItemCreated)
            StartCoroutine(CreateItems());

        if (isWrap)
            (BaseApplication.GetInstance().MenuMgr as EVLAVANMenuManager).RequestUnwrap(this);

        isWrap = false;
        RectTr.sizeDelta = selectedSize;

        // SELECT is only triggered once
        if (!IsSelected)
        {
            StartCoroutine(SetItemPosition(GetItemSelectedPositions()));
        }

        // Selecting the same node again still resizes and unwraps, but skips item updates.
        if (SelectedItem == pNode)
            return;
        
        if (SelectedItem != null)
        {
            // Deselects every item, since Deselect ignores its argument.
            Deselect(SelectedItem);
        }
        SelectedItem = pNode;

        IsSelected = true;

        // If the node's item does not exist yet (creation still running), IsSelected is set but no
        // item is selected.
        if (mCurrentItemsByData.ContainsKey(pNode))
        {
            IMenu<InfosEnum,InfosEnum> itemSelected = mCurrentItemsByData[pNode];
            IMenu<InfosEnum,InfosEnum> selectedItem = null;
            // Every grid item switches to its breadcrumb look, the others are deselected with the
            // new node, and the matching item is selected after the loop.
            for (int i = 0; i < mCurrentItems.Count; i++)
            {
                if (mCurrentItems[i] is EVLAVAN_GridSelectorMenuItem)
                    ((EVLAVAN_GridSelectorMenuItem)mCurrentItems[i]).SwitchToBreadcrumb();
                if (mCurrentItems[i] == itemSelected)
                    selectedItem = mCurrentItems[i];
                else
                    mCurrentItems[i].Deselect(pNode);

            }
            if (selectedItem != null)
                selectedItem.Select(pNode);
        }
    }

    /// <summary>
    /// Each item is deselected with its own data. IsSelected and SelectedItem are left unchanged.
    /// </summary>
    public void Deselect(DataNode pNode)
    {
        if (IsWrap)
            (BaseApplication.GetInstance().MenuMgr as EVLAVANMenuManager).RequestUnwrap(this);
        
        for (int i = 0; i < mCurrentItems.Count; i++)
        {
            mCurrentItems[i].Deselect(mCurrentItems[i].CurrentData);
        }
    }
    #endregion

    #region Wrappable implementation
    /// <summary>
    /// Does nothing unless wrapped. Otherwise it restores the selected row or the initial grid, and
    /// only in the grid case do items return to their main look.
    /// </summary>
    public IEnumerator Unwrap()
    {
        if (isWrap == true)
        {
            isWrap = false;
            if (IsSelected)
            {
                RectTr.sizeDelta = selectedSize;
                StartCoroutine(SetItemPosition(GetItemSelectedPositions()));
            }
            else
            {
                for (int i = 0; i < mCurrentItems.Count; i++)
                {
                    if (mCurrentItems[i] is EVLAVAN_GridSelectorMenuItem)
                        ((EVLAVAN_GridSelectorMenuItem)mCurrentItems[i]).SwitchToMain();
                }
                RectTr.sizeDelta = initialSize;
                StartCoroutine(SetItemPosition(GetItemInitialPositions()));
            }
            yield return null;
        }
    }

    /// <summary>
    /// Has no guard, so calling it while already wrapped repeats the resize and re-anchoring.
    /// </summary>
    public IEnumerator Wrap()
    {
        isWrap = true;
        RectTr.sizeDelta = WrappedSize;

        StartCoroutine(SetItemPosition(GetItemWrappedPositions()));

        for (int i = 0; i < mCurrentItems.Count; i++)
        {
            if (mCurrentItems[i] is EVLAVAN_GridSelectorMenuItem)
                ((EVLAVAN_GridSelectorMenuItem)mCurrentItems[i]).SwitchToBreadcrumb();
        }
        yield return null;
    }

    #endregion

}
