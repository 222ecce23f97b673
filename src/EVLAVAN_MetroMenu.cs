/*
 * Declares the "MetroMenu" style and data enumerations, and a menu that places its children as
 * tiles on a grid of columns. Init builds one tile per qualifying child, picks a larger size for
 * children at or above the average child count, and reserves cells through GridUtils in the grid
 * dictionary. MakeSpaceForSubMenu reads that dictionary to find the tiles under a sub-menu area
 * and slides them away, and ResetGrid sends them back. LateUpdate resizes tiles when the panel
 * width changes, and OnOpen and OnClose slide the panel in from the left or out to it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Style enumeration for the MetroMenu class, marked as a Main menu type.
/// </summary>
public class EVLAVAN_MetroMenuStyle : InfosEnum
{
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "MetroMenu";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Main;
    }

    public EVLAVAN_MetroMenuStyle(string name, InfosType type, string desc) : base(name, type, desc, null) { }
}

/// <summary>
/// Data enumeration for the same class, marked as a MenuItem type.
/// </summary>
public class EVLAVAN_MetroMenuData : InfosEnum
{
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Data;
    }

    public override string GetRefClassName()
    {
        return "MetroMenu";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.MenuItem;
    }

    public EVLAVAN_MetroMenuData(string name, InfosType type, string desc) : base(name, type, desc, null) { }
}

public class EVLAVAN_MetroMenu : MonoBehaviour, IMenu<EVLAVAN_MetroMenuStyle, EVLAVAN_MetroMenuData>
{
    /// <summary>
    /// Block size is panel width / nbOfColumn - spacing; a 1200-wide panel with 12 columns and
    /// spacing 10 gives 90.
    /// </summary>
    public int nbOfColumn = 12;
    public int spacing;      // in pixel

    public float animDuration = 0.25f;
    public float slidingAnimDuration = 0.25f;

    
    private List<EVLAVAN_MetroMenuItem> items = new List<EVLAVAN_MetroMenuItem>();
    private float sizeOfOneBlock;
    /// <summary>
    /// Maps each occupied cell to its tile, as filled by GridUtils.AddToGrid; a tile spanning
    /// several cells appears under each of them.
    /// </summary>
    private Dictionary<(int, int), EVLAVAN_MetroMenuItem> grid = new Dictionary<(int, int), EVLAVAN_MetroMenuItem>();

    public RectTransform RectTr { get; set; }
    public DataNode CurrentData { get; set; }
    public bool IsSelected { get; set; }
    
    public bool IsPopup { get { return false; } }

    /// <summary>
    /// Calling again with the current node returns early. Block size is read after parenting
    /// without keeping world position, so it uses the new parent's width.
    /// </summary>
    public void Init(DataNode data, Transform parent, Style pStyle)
    {
        (BaseApplication.GetInstance().MenuMgr as EVLAVANMenuManager).SetTransparent();
        if (data == CurrentData)
            return;

        int totalChildCount = 0;

        CurrentData = data;

        RectTr = GetComponent<RectTransform>();
        RectTr.SetParent(parent, false);

        sizeOfOneBlock = Mathf.Abs(RectTr.rect.width) / nbOfColumn - spacing;

        //Foreach inner browser, we create a menu item
        foreach (DataNode inner in data.Children)
        {
            //Create the MenuItem
            if (!inner.Behaviour.MenuItemTemplate.StartsWith("EVLAVAN_Metro")) continue;

            EVLAVAN_MetroMenuItem item = Instantiate(Resources.Load("EVLAVAN_MetroMenuItem") as GameObject).GetComponent<EVLAVAN_MetroMenuItem>();
                    
            item.Init(inner, this.transform, inner.Behaviour.MenuItemStyle, this);
            items.Add(item);

            totalChildCount += item.GetChildCount();
        }

        // computing average number of children
        // if > average -> longmedium
        // else -> medium
        float average = (float) totalChildCount / items.Count;

        foreach (EVLAVAN_MetroMenuItem item in items)
        {
            
            ButtonSize preferedSize = ComputePreferedSize(average, item.GetChildCount());
            (int, int) bestPos = GridUtils.ComputeBlockPos<EVLAVAN_MetroMenuItem>(preferedSize, nbOfColumn, grid);
            item.SetPositionAndSize(bestPos, sizeOfOneBlock, spacing, preferedSize);
            GridUtils.AddToGrid<EVLAVAN_MetroMenuItem>(item, bestPos, preferedSize, ref grid);
        }
    }

    /// <summary>
    /// Compares the width-derived block size every frame and resizes tiles only when it changes.
    /// </summary>
    private void LateUpdate()
    {
        // update size of blocks if square size has been modify
        // (ex: openiing the info panel with the endline)
        float newBlockSize = Mathf.Abs(RectTr.rect.width) / nbOfColumn - spacing;
        if (sizeOfOneBlock != newBlockSize)
        {
            sizeOfOneBlock = newBlockSize;
            foreach(EVLAVAN_MetroMenuItem item in items)
            {
                item.UpdateSize(sizeOfOneBlock);
            }
        }
    }

    private ButtonSize ComputePreferedSize(float average, int nbOfChildren)
    {
        if (nbOfChildren >= average)
            return ButtonSize.longMedium;
        else
            return ButtonSize.medium;
    }

    /// <summary>
    /// Collects the cells of the sub-menu area, then works through them. Each occupied cell adds
    /// its tile, drops all of that tile's cells, and adds the cells the tile will cover once
    /// shifted by sizeofSubMenu on the second axis, so tiles pushed into other tiles push those
    /// too. Empty cells are dropped, and the HashSet moves each tile only once.
    /// </summary>
    public void MakeSpaceForSubMenu((int,int) pos, int sizeofSubMenu, ButtonSize preferedSize)
    {
        // we get which buttons are under the placement of the future sub-menu
        HashSet<(int, int)> coordinates = new HashSet<(int, int)>();
        HashSet<EVLAVAN_MetroMenuItem> buttons = new HashSet<EVLAVAN_MetroMenuItem>();

        // compute the list of coordinates where the sub-menu is
        for(int i = 0; i < GridUtils.ButtonSizeToTuple(preferedSize).Item1; i++)
        {
            for(int j = 0; j < sizeofSubMenu; j++)
            {
                coordinates.Add(Utils.AddTuples(pos, (i, j)));
            }
        }

        // for each coordinate, add the button. If the block is empty, no button is added
        while (coordinates.Count > 0)
        {
            (int, int) c = coordinates.First();
            if (grid.ContainsKey(c))    // if the button, in some way, will be under the subMenu
            {
                EVLAVAN_MetroMenuItem b = grid[c];
                buttons.Add(b);

                // remove the button from the coordintates because it has been taken into account
                for (int i = 0; i < GridUtils.ButtonSizeToTuple(b.GetPreferedSize()).Item1; i++)
                {
                    for (int j = 0; j < GridUtils.ButtonSizeToTuple(b.GetPreferedSize()).Item2; j++)
                    {
                        coordinates.Remove(Utils.AddTuples(b.GetInitialPos(), (i, j)));
                    }
                }

                // compute the new coordinates that are now set to the button
                for (int j = 0; j < GridUtils.ButtonSizeToTuple(b.GetPreferedSize()).Item1; j++)
                {
                    for (int k = 0; k < sizeofSubMenu; k++)
                    {
                        coordinates.Add(Utils.AddTuples(Utils.AddTuples(b.GetInitialPos(), (0, GridUtils.ButtonSizeToTuple(b.GetPreferedSize()).Item2)), (j, k)));
                    }
                }
            }
            else
                coordinates.Remove(c);
        }

        // Moves by whole blocks plus spacing: 2 blocks of 90 with spacing 10 give -200 on y.
        StartCoroutine(MoveButtons(buttons, -sizeofSubMenu * (sizeOfOneBlock + spacing)));
    }

    /// <summary>
    /// The factor grows by frame time over animDuration and can pass 1 on the last pass; the final
    /// call with 1 settles each tile exactly.
    /// </summary>
    private IEnumerator MoveButtons(HashSet<EVLAVAN_MetroMenuItem> buttons, float distanceToMove)
    {
        float factor = 0;
        while (factor < 1)
        {
            factor += Time.deltaTime / animDuration;
            foreach (EVLAVAN_MetroMenuItem b in buttons)
            {
                b.MoveGameObject(factor, new Vector3(0, distanceToMove, 0));
            }
            yield return null;
        }
        foreach (EVLAVAN_MetroMenuItem b in buttons)
        {
            b.MoveGameObject(1, new Vector3(0, distanceToMove, 0));
        }
    }

    public void ResetGrid()
    {
        foreach(EVLAVAN_MetroMenuItem b in items)
        {
            b.GoBackToInitialPos(animDuration);
        }
    }

    #region Open/Close management

    /// <summary>
    /// Slides to x=-1200 and destroys the object when the slide ends; it returns after one frame
    /// without waiting for the animation.
    /// </summary>
    public IEnumerator OnClose()
    {
        StartCoroutine(Anim(RectTr.anchoredPosition, new Vector2(-1200, 0), true));
        yield return null;
    }

    public IEnumerator OnOpen()
    {
        StartCoroutine(Anim(new Vector2(-1200, 0), Vector2.zero, false));
        yield return null;
    }

    private IEnumerator Anim(Vector2 start, Vector2 final, bool destroy)
    {
        float factor = 0;
        while (factor < 1)
        {
            factor += Time.deltaTime / slidingAnimDuration;
            RectTr.anchoredPosition = Vector2.Lerp(start, final, factor);
            yield return null;
        }
        RectTr.anchoredPosition = final;
        if (destroy)
            GameObject.Destroy(gameObject);
    }

    #endregion

    #region Select/Deselect management

    public void Select(DataNode pNode)
    {
        Debug.Log("MetroMenu : Select + " + pNode);
    }

    public void Deselect(DataNode pNode)
    {
        Debug.Log("MetroMenu : Deselect + " + pNode);
    }

    #endregion
}
