/*
 * Lays out a data node's children as items on a grid of columnCount by rowCount cells, each item
 * spanning the cell count its style declares. Init reuses idle items from a static per-template
 * pool or creates new ones, wires their clicks to navigation by Url, and hands the wrapped items
 * to SetChildren. UpdateChildrenPosition places children in list order at the first free cell in
 * row-major order where they fit, marks their cells in mGridOccupation, and turns cell positions
 * into anchored positions from the top-left. InsertChild and RemoveChild edit the list and can run
 * the layout again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EVLAVAN_TGVMenu : MonoBehaviour, IMenu<EVLAVAN_TGVMenuStyle, EVLAVAN_TGVMenuData> ,IAutoMenuPart
{

    /// <summary>
    /// Shared by every instance, it maps a template name to the items created from it; an item
    /// whose CurrentData is null is free for GetItem to hand out again.
    /// </summary>
    protected static Dictionary<string, List<IMenu<InfosEnum, InfosEnum>>> MenuItemStock = new Dictionary<string, List<IMenu<InfosEnum, InfosEnum>>>();
    public Vector2 leftAndTopPadding = new Vector2(20.0f, 20.0f);

    public int cellSpacing = 5;
    public int rowCount = 5;
    public int columnCount = 5;
    public int cellWidth = 90;
    public int cellHeight = 90;
    public bool resizeToChildrenSize = false;
    public List<IAutoMenuPart> Children { get; private set; } = new List<IAutoMenuPart>();
    /// <summary>
    /// The items this menu took from the stock for its current node, kept so Init can drop them
    /// from the stock when the node changes.
    /// </summary>
    protected List<IMenu<InfosEnum, InfosEnum>> mCurrentItems = new List<IMenu<InfosEnum, InfosEnum>>();


    /// <summary>
    /// Indexed [column, row], with true for a cell taken by a placed child; InitGrid rebuilds it on
    /// each layout pass.
    /// </summary>
    private bool[,] mGridOccupation;
    public static void ClearStock()
    {
        MenuItemStock.Clear();
    }
    /// <summary>
    /// With resizeToChildrenSize, the size is the extent of occupied cells: cells taken up to
    /// column 2 give a width of 3, and an empty grid still gives 1. A layout pass must have built
    /// the grid first.
    /// </summary>
    public int realWidth { get {
            if (!resizeToChildrenSize)
                return columnCount;
            return LastIndexOccupiedInGrid().x + 1;
        } }
    public int realHeight
    {
        get
        {
            if (!resizeToChildrenSize)
                return rowCount;
            return LastIndexOccupiedInGrid().y + 1;
        }
    }
    public void ReduceSize()
    {
       
    }
    public void ResetSize()
    {
        
    }
    #region IMenu



    public RectTransform RectTr
    {
        get;

        set;
    }

    public DataNode CurrentData
    {
        get;
        set;
    }

    public bool IsSelected
    {
        get;
        set;
    }

    public bool IsPopup
    {
        get
        {
            return false;
        }
    }

    public void Init(DataNode data, Transform parent, Style pStyle)
    {
        // Initialising again with the same node keeps the current items and layout.
        if (data == CurrentData)
        {           
            return;
        }
        CurrentData = data;
        
        RectTr = gameObject.GetComponent<RectTransform>();
        RectTr.SetParent(parent);
        // Anchor and pivot sit at the top-left to match the rightward, downward positions
        // UpdateChildrenPosition computes.
        RectTr.anchorMin = new Vector2Int(0, 1);
        RectTr.anchorMax = new Vector2Int(0, 1);
        RectTr.pivot = new Vector2Int(0, 1);
        RectTr.offsetMax = Vector2.zero;
        RectTr.offsetMin = Vector2.zero;

        // The previous node's items, destroyed by SetChildren below, leave the stock.
        foreach (IMenu<InfosEnum, InfosEnum> lOld in mCurrentItems)
            MenuItemStock[lOld.CurrentData.Behaviour.MenuItemTemplate].Remove(lOld);
        mCurrentItems.Clear();
        List<IAutoMenuPart> ToAdd = new List<IAutoMenuPart>();
        for (int i = 0; i < data.Children.Count; i++)
        {
            IMenu<InfosEnum, InfosEnum> lItem = CreateItem(data.Children[i]);
            // The style's Size vector is a span in grid cells, truncated to whole cells.
            var size = data.Children[i].Behaviour.MenuItemStyle.GetVec2(EVLAVAN_TGVMenuItemStyle.Size);
            ToAdd.Add(new AutoMenuItem(lItem.RectTr,(int)size.x,(int)size.y));
        }

        SetChildren(ToAdd);
    }

    protected virtual IMenu<InfosEnum, InfosEnum> CreateItem(DataNode pNode)
    {
        // GetItem runs first and creates the template's list, so the Add below always has a list
        // to add to.
        IMenu<InfosEnum, InfosEnum> lItem = GetItem(pNode.Behaviour.MenuItemTemplate);
        if (lItem == null)
        {
            GameObject lObject;
            lItem = (IMenu<InfosEnum, InfosEnum>)Utils.CreateObjectWithInterface(pNode.Behaviour.MenuItemTemplate, typeof(IMenu<InfosEnum, InfosEnum>), out lObject);
            
            if (lObject.GetComponent<Button>() != null)
            {
                // The handler reads CurrentData at click time, so an item reused for another node
                // navigates to that node's Url.
                lObject.GetComponent<Button>().onClick.AddListener(() => { OnItemClick(lItem); });
            }
            MenuItemStock[pNode.Behaviour.MenuItemTemplate].Add(lItem);
        }
        lItem.Init(pNode, null, pNode.Behaviour.MenuItemStyle);
        lItem.RectTr.SetParent(RectTr);
        lItem.RectTr.localScale = Vector3.one;
        mCurrentItems.Add(lItem);
       
        return lItem;
    }
    void OnItemClick(IMenu<InfosEnum,InfosEnum> pItem)
    {
        BaseApplication.GetInstance().MenuMgr.NavigateTo(pItem.CurrentData.Url);
    }
    protected IMenu<InfosEnum, InfosEnum> GetItem(string pName)
    {
        if (!MenuItemStock.ContainsKey(pName))
            MenuItemStock.Add(pName, new List<IMenu<InfosEnum, InfosEnum>>()) ;

        for (int i = 0; i < MenuItemStock[pName].Count; i++)
        {
            // Only an item with no CurrentData counts as free; the first such item is returned, or
            // null when there is none.
            if (MenuItemStock[pName][i].CurrentData==null)
            {
                return MenuItemStock[pName][i];
            }
        }
        return null;
    }

    #endregion
    private void InitGrid()
    {
        
        mGridOccupation = new bool[columnCount, rowCount];
        for(int j = 0; j < rowCount; j++)
        {
            for(int i = 0; i < columnCount; i++)
            {
                mGridOccupation[i, j] = false;
            }
        }
    }

    public void SetChildren(List<IAutoMenuPart> items)
    {
        for(int i = 0; i < Children.Count;i++)
        {
            // The old children's objects are destroyed before the new list is adopted; the given
            // list becomes Children itself, so later InsertChild and RemoveChild calls change it.
            Destroy(Children[i].RectTr.gameObject);
        }
        Children.Clear();
        Children = items;
        UpdateChildrenPosition();
    }

    /// <summary>
    /// When a child does not fit, every child is shrunk and the whole layout restarts without
    /// resetting sizes. This ends once everything fits or ReduceSize stops having any effect (this
    /// menu's own ReduceSize does nothing); the children that still do not fit are left unplaced.
    /// </summary>
    private void UpdateChildrenPosition(bool firstCall=true)
    {
        if (firstCall)
        {
            for (int i = 0; i < Children.Count; i++)
            {
                // Only the outer call resets sizes, so each retry pass keeps the shrunken sizes.
                Children[i].ResetSize();
            
            }
        }
       
        
        InitGrid();
        for (int i = 0; i < Children.Count; i++)
        {

            if (!GetAvailablePositionOnGrid(Children[i],out Vector2Int lPosition))
            {
                bool lReduced = false;
                for (int j = 0; j < Children.Count; j++)
                {
                    // Area is measured before and after ReduceSize, and any child that loses cells
                    // sets lReduced and triggers another full pass.
                    int lCells = Children[j].realWidth * Children[j].realHeight;
                    Children[j].ReduceSize();
                    lReduced |= Children[j].realWidth * Children[j].realHeight < lCells;
                }
                if (lReduced)
                    UpdateChildrenPosition(false);
                // Breaking here stops this pass from placing more children after a retry pass has
                // rebuilt the grid.
                break;
            }
            AddItemOnGrid(Children[i], lPosition);
            // With 90-unit cells, spacing 5 and padding 20, a 2-by-1 child at column 2, row 1 gets
            // x = 180 + 10 + 20 = 210, y = -90 - 5 - 20 = -115, width 2*90 + 5 = 185 and height
            // 90.
            float lRightSpace = lPosition.x * cellSpacing;
            float lBottomSpace = lPosition.y * cellSpacing;
            Children[i].RectTr.SetParent(this.transform);
            int width = Children[i].realWidth * cellWidth + (Children[i].realWidth-1) * cellSpacing;
            int height = Children[i].realHeight * cellHeight + (Children[i].realHeight - 1) * cellSpacing;
            lPosition.x *= cellWidth;
            lPosition.y *= -cellHeight;
            lPosition.x += (int)lRightSpace + (int)leftAndTopPadding.x;
            lPosition.y -= (int)lBottomSpace + (int)leftAndTopPadding.y;
            Children[i].RectTr.anchoredPosition3D = new Vector3(lPosition.x, lPosition.y, 0.0f);
            Children[i].RectTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            Children[i].RectTr.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        }

        
    }
    public void InsertChild(IAutoMenuPart item,IAutoMenuPart father, bool updatePosition=true)
    {
        // The item goes right after father; if father is not in the list, IndexOf gives -1 and the
        // item goes first.
        int index = Children.IndexOf(father);
        Children.Insert(index + 1, item);
        Debug.LogError(index + 1);
        if (updatePosition)
            UpdateChildrenPosition();
    }
    public void RemoveChild(IAutoMenuPart item,bool updatePosition = true)
    {
        // Only drops the item from the list; its object is not destroyed.
        Children.Remove(item);
        if (updatePosition)
            UpdateChildrenPosition();
    }

    private void AddItemOnGrid(IAutoMenuPart lItem,Vector2Int position)
    {
        for (int i= 0; i < lItem.realWidth; i++)
        {
            for (int j = 0; j < lItem.realHeight; j++)
            {
                // The catch swallows writes outside the grid, so only existing cells are marked.
                try
                {
                    mGridOccupation[(position.x + i), (position.y + j)] = true;
                }
                catch { }
            }
        }
    }

    private bool GetAvailablePositionOnGrid(IAutoMenuPart pItem, out Vector2Int position)
    {
        position = Vector2Int.zero;
        // Row-major scan: the topmost row wins, then the leftmost column.
        for (int j = 0; j < rowCount; j++)
        {
            for (int i = 0; i < columnCount; i++)
            {
                if (mGridOccupation[i, j]==false)
                {
                    position.x = i;
                    position.y = j;
                    if(CanInsertItem(position, pItem))
                    {
                        return true;
                    }
                    
                }
            }
        }
        return false;
    }
    private bool CanInsertItem(Vector2Int position, IAutoMenuPart lItem)
    {
        bool lAddable = true;
        for(int i = 0; i < lItem.realWidth; i++)
        {
            for (int j=0;j<lItem.realHeight;j++)
            {
                // Any cell past the grid edge rejects the spot at once, as for a 2-wide item at
                // column 4 of 5 columns; otherwise every covered cell must be free.
                if (position.x + i < columnCount && position.y + j < rowCount)
                {
                    lAddable &= !mGridOccupation[(position.x+i), (position.y +j)];
                }
                else
                    return false;
            }
        }
        return lAddable;
    }

    private Vector2Int LastIndexOccupiedInGrid()
    {
        Vector2Int lPosition = Vector2Int.zero;
        for (int j = 0; j < rowCount; j++)
        {
            for (int i = 0; i < columnCount; i++)
            {
                // Column and row maxima are tracked separately, so they may come from different
                // cells.
                if (mGridOccupation[i, j] == true)
                {
                    if(i>lPosition.x)
                        lPosition.x = i;
                    if(j>lPosition.y)
                        lPosition.y = j;
                }
            }
        }
        return lPosition;
    }



    public IEnumerator OnClose()
    {
        Destroy(this.gameObject);
        yield return null;

    }

  

    public IEnumerator OnOpen()
    {
        yield return null;
    }

    public void Select(DataNode pNode)
    {

    }

    public void Deselect(DataNode pNode)
    {
       
    }
}
