using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/**
 * Structure de données représentant une entrée de la structure de données JSON utilisée par un $MetroMenuItem.
 *
 * @copydoc InfosEnum
 */
 
public class EVLAVAN_MetroMenuItemData : InfosEnum
{
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Data;
    }
    public override string GetRefClassName()
    {
        return "MetroMenuItem";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.MenuItem;
    }

    public EVLAVAN_MetroMenuItemData(string name, InfosType type, string desc) : base(name, type, desc)
    {
    }
}

/// A EVLAVAN_MetroMenuItem is a menu item that gathers items of the same menu type in a more dynamic and interactive menu. It should be used to display its children menu in a Metro menu.
public class EVLAVAN_MetroMenuItem : UnityEngine.MonoBehaviour, IMenu<EVLAVAN_MetroMenuItemStyle, EVLAVAN_MetroMenuItemData>
{
	private string name;
	private int childCount;
	private int sizeofSubMenu;
	private float childAverage;
	private float childThird;
	float spacing, sizeOfOneBlock;
	ButtonSize preferedSize;
	bool hasSubMenu;
	float childFadeDuration = 0.25f;


    bool _isclicked;

    UnityEngine.Color32 inactive = new UnityEngine.Color32(0x52, 0xB9, 0x48, 0xff);
	UnityEngine.Color32 active = new UnityEngine.Color32(0xA4, 0xCE, 0x44, 0xff);



	/// <summary>
	/// Setting this also recolours the background, so every state change must go through the
	/// property rather than the field to keep colour and state in step.
	/// </summary>
	bool isClicked{
		get{ return _isclicked; }
		set{ 
			if (value) 
				background.color = active;
			else
				background.color = inactive;
			_isclicked = value;
			
		} 
	}
	bool subMenuhasBeenCreated;		// Whether or not the submenu of that item has already been created or not.

    DataNode currentData;
    RectTransform rectTransform;

    EVLAVAN_MetroMenu menuRef;

    private (int,int) initialPosTuple;
    private Vector3 initialPos;
	UnityEngine.UI.Image background;




	// Menu Style
	private Style style;
	//---------- Content ----------


	private List<EVLAVAN_MetroSubMenuItem> items;


	Dictionary<(int,int), EVLAVAN_MetroSubMenuItem> grid;



    /// The $DataNode structure associated to the menu item's current data.
    public DataNode CurrentData
    {
        get;
        set;
    }

    /// True if the menu item has been selected by the user.
    public bool IsSelected
    {
        get;
        set;
    }

    /// <summary>
    /// Determines whether this instance is popup.
    /// </summary>
    /// <returns><c>true</c> if this instance is popup; otherwise, <c>false</c>.</returns>
    public bool IsPopup
    {
        get
        {
            return false;
        }
    }

	//---------------------------------------- Positionning and sizeing ----------------------------------------
	/// The $RectTransform corresponding to the EVLAVAN_MetroMenuItem.
	public RectTransform RectTr { get; set; }

	public void Init(DataNode data, Transform parent, Style _style, EVLAVAN_MetroMenu menu)
    {
		CurrentData = data;
        name = data.Name;
        menuRef = menu;
        style = _style;

        RectTr = this.gameObject.GetComponent<RectTransform>();
        // Passing false keeps the local layout values of the prefab instead of preserving its
        // world position under the new parent.
        transform.SetParent(parent, false);
		background = this.gameObject.GetComponent<Image>();
		// The button listener is added here, so calling Init twice would register OnClick twice
		// and each click would toggle the submenu twice.
		SetDataToUi();
		ComputeChildCount();

		// The style colours are read after SetDataToUi, which already applied the background
		// colour; the overrides only affect later state changes.
		if (style.InfoExist(EVLAVAN_MetroMenuItemStyle.BackgroundColor))
			inactive = style.GetColor(EVLAVAN_MetroMenuItemStyle.BackgroundColor);
		if (style.InfoExist(EVLAVAN_MetroMenuItemStyle.BackgroundColorSelected))
			active = style.GetColor(EVLAVAN_MetroMenuItemStyle.BackgroundColorSelected);

		// Forces the inactive colour through the property so the tile starts in its closed state.
		isClicked = false;
    }

	/// <summary>
	/// Computes the number of child.
	/// </summary>
	void ComputeChildCount(){
		// With a submenu, childCount counts grandchildren. For example, children holding 3, 1 and
		// 2 entries give childCount 6, childAverage 2 and childThird about 1.33. Without a submenu
		// it is the direct child count. If the menu has entries but no children, the average
		// divides by zero and becomes NaN or infinity.
		if (CurrentData.JSONNode ["menu"].Count > 0) { // Si il y a un sous menu
			hasSubMenu = true;
			foreach (DataNode child in CurrentData.Children) {
				childCount += child.Children.Count;
			}
			childAverage = (float)childCount / CurrentData.Children.Count;
			childThird = (childAverage * 2) / 3;
		} else
			childCount = CurrentData.Children.Count; 
	}


	public void SetPositionAndSize((int,int) pos, float _sizeOfOneBlock, float _spacing, ButtonSize _preferedSize){
		(int,int) thisbuttonsize = GridUtils.ButtonSizeToTuple (_preferedSize);


		initialPosTuple = pos;
		// The tile sits at spacing plus pos times (block plus spacing), with y negative so rows
		// grow downward. For example, block 100, spacing 10 and pos (2,1) give (230,-120).
		RectTr.localPosition = new Vector2 (_spacing + pos.Item1 * (_sizeOfOneBlock + _spacing), -(_spacing + pos.Item2 * (_sizeOfOneBlock + _spacing)));
		RectTr.sizeDelta = new Vector2 (thisbuttonsize.Item1, thisbuttonsize.Item2) * _sizeOfOneBlock;
		// A button n blocks wide also spans the n-1 gaps inside it. For example, a width of 2 at
		// block 100 and spacing 10 gives 210.
		RectTr.sizeDelta += new Vector2 (_spacing * (thisbuttonsize.Item1 - 1), _spacing * (thisbuttonsize.Item2 - 1));

		preferedSize = _preferedSize;
		initialPos = RectTr.localPosition;
		spacing = _spacing;
		sizeOfOneBlock = _sizeOfOneBlock;
	}

	/// <summary>
	/// This reuses the spacing and size stored by SetPositionAndSize, so it must not be called
	/// before that method. The base position is reset here, and MoveGameObject offsets from it.
	/// </summary>
	public void UpdateSize(float _sizeOfOneBlock){
		(int,int) thisbuttonsize = GridUtils.ButtonSizeToTuple (preferedSize);
		sizeOfOneBlock = _sizeOfOneBlock;

		RectTr.localPosition = new Vector2 (spacing + initialPosTuple.Item1 * (sizeOfOneBlock + spacing), -(spacing + initialPosTuple.Item2 * (sizeOfOneBlock + spacing)));
		RectTr.sizeDelta = new Vector2 (thisbuttonsize.Item1, thisbuttonsize.Item2) * sizeOfOneBlock;
		RectTr.sizeDelta += new Vector2 (spacing * (thisbuttonsize.Item1 - 1), spacing * (thisbuttonsize.Item2 - 1));


		initialPos = RectTr.localPosition;
	}


	//---------------------------------------- Setting up ui data ----------------------------------------

	//---------- Format methods ----------
	/// <summary>
	/// Sets the data to UI.
	/// </summary>
	private void SetDataToUi()
	{
		transform.Find("Text").GetComponent<TextMeshProUGUI> ().text = name;
		transform.Find ("Icon").GetComponent<Image> ().sprite = style.GetSprite (EVLAVAN_MetroMenuItemStyle.icon);
		background.color= (style.GetColor (EVLAVAN_MetroMenuItemStyle.BackgroundColor));

		GetComponent<Button> ().onClick.AddListener (OnClick);
	}




	//---------- Behaviour ----------

	private void OnClick(){

		// The submenu is built only on the first click and then reused. The parent's own footprint
		// is placed at (0,0) in the grid first so that children are laid out around it.
		if (hasSubMenu && !subMenuhasBeenCreated) {
			
			grid = new Dictionary<(int, int), EVLAVAN_MetroSubMenuItem> ();
			items = new List<EVLAVAN_MetroSubMenuItem>();
			GridUtils.AddToGrid<EVLAVAN_MetroSubMenuItem> (null, (0, 0), preferedSize, ref grid);

			foreach (DataNode child in CurrentData.Children) {
				// Only children whose template name starts with this prefix get a sub-button;
				// other children are left out of the grid.
				if (child.Behaviour.MenuItemTemplate.StartsWith ("EVLAVAN_Metro")) {

					EVLAVAN_MetroSubMenuItem item = new EVLAVAN_MetroSubMenuItem (child, transform);
					items.Add (item);
					ButtonSize size = ComputePreferedSize (item.GetChildCount ());
					(int, int) pos = GridUtils.ComputeBlockPos<EVLAVAN_MetroSubMenuItem> (size, GridUtils.ButtonSizeToTuple (preferedSize).Item1, grid);
					item.SetPositionAndSize (pos,sizeOfOneBlock,spacing,size);
					GridUtils.AddToGrid<EVLAVAN_MetroSubMenuItem> (item, pos, size, ref grid);
				}
			}
			
			subMenuhasBeenCreated = true;
			(int, int) ownSize = GridUtils.ButtonSizeToTuple (preferedSize);
			// The submenu height in rows is the lowest used row minus the parent's own height.
			sizeofSubMenu = GridUtils.GetLowestY<EVLAVAN_MetroSubMenuItem> (grid, ownSize.Item1) - ownSize.Item2;

			}

		if (hasSubMenu && !isClicked) {

			// The grid is reset before the menu makes room, so that any other tile that is open
			// gets closed first.
			menuRef.ResetGrid ();
			// Space is opened just below this tile, starting at its row plus its height.
			menuRef.MakeSpaceForSubMenu (Utils.AddTuples(initialPosTuple, (0, GridUtils.ButtonSizeToTuple(preferedSize).Item2)), sizeofSubMenu, preferedSize);

			foreach (EVLAVAN_MetroSubMenuItem item in items) {
				
				item.FadeIn (childFadeDuration);
			}
			isClicked = true;
		} else if (hasSubMenu && isClicked) {
			// Closing only fades the items; they stay instantiated for the next opening.
			menuRef.ResetGrid ();
			foreach (EVLAVAN_MetroSubMenuItem item in items) {
				item.FadeOut (childFadeDuration);
			}
			isClicked = false;
		} else if (!hasSubMenu)
			BaseApplication.GetInstance ().MenuMgr.NavigateTo (CurrentData);

	}


	/// <summary>
	/// The parameter hides the field childCount, so the comparisons below use the sub-item's own
	/// count.
	/// </summary>
	private ButtonSize ComputePreferedSize(float childCount){
		if (CurrentData.Children.Count <= 6) {
			// With six or fewer children, an item at or above the average count gets the larger of
			// two sizes.
			if(preferedSize == ButtonSize.medium){ 	// Entre le max (Medium) et la moyenne, l'item devient small
				if (childCount >= childAverage)
					return ButtonSize.longSmall;
				else return ButtonSize.small;
			}else{									// Entre le moyen (tall) et la moyenne, l'item devient medium
				if (childCount >= childAverage)
					return ButtonSize.medium;
				else return ButtonSize.longSmall;
			}
		}else{ 
			if (preferedSize == ButtonSize.medium){ // au plus, les items deviennent small
				return ButtonSize.small;
			}else {						// Possibilité de small, medium et tall
				// With more than six children, thresholds at 2/3 and 4/3 of the average choose
				// between three sizes.
				if (childCount >= childThird*2)
						return ButtonSize.medium;
				else if (childCount >= childThird)
					return ButtonSize.longSmall;

				else return ButtonSize.small;

			}
		}
	}

	public void MoveGameObject(float lerpFactor,Vector3 distance){
		// The lerp runs from initialPos, so callers pass the total offset rather than an
		// increment.
		RectTr.localPosition = Vector3.Lerp (initialPos, initialPos + distance, lerpFactor);
	}

	public void GoBackToInitialPos(float duration)
	{
		isClicked = false;
		if (items!=null) {
			foreach (EVLAVAN_MetroSubMenuItem item in items) {
				item.FadeOut (childFadeDuration);
			}
		}
		// Interpolation starts from the current position, so a tile that has been moved part of
		// the way eases back without a jump.
		this.GetComponent<MonoBehaviour>().StartCoroutine(GoBackToInitialPosInternal(duration));
	}


	private IEnumerator GoBackToInitialPosInternal(float duration){
		float factor = 0;
		Vector3 startPos = RectTr.localPosition;
		while (factor < 1) {
			// A zero duration makes the factor infinite on the first frame, and the tile snaps
			// into place.
			factor += Time.deltaTime / duration; 
			RectTr.localPosition = Vector3.Lerp (startPos, initialPos , factor);
			yield return null;
		}
		// The final assignment lands exactly on initialPos even when the factor overshoots 1.
		RectTr.localPosition = Vector3.Lerp (startPos, initialPos , 1);
	}


	/// <summary>
	/// Gets the child count.
	/// </summary>
	/// <returns>The child count.</returns>
	public int GetChildCount(){
		return childCount;
	}

	/// <summary>
	/// Gets the prefered size.
	/// </summary>
	/// <returns>The prefered size.</returns>
	public ButtonSize GetPreferedSize(){
		return preferedSize;
	}

	/// <summary>
	/// Gets the initial position.
	/// </summary>
	/// <returns>The initial position.</returns>
	public (int,int) GetInitialPos(){
		return initialPosTuple;
	}

	public int GetSizeOfSubMenu(){
		return sizeofSubMenu;
	} 
		

	//---------------------------------------- Unused IMenu item methods ----------------------------------------

	/// <summary>
	/// Init the specified pDesc, pParent and pStyle.
	/// </summary>
	/// <param name="pDesc">P desc.</param>
	/// <param name="pParent">P parent.</param>
	/// <param name="pStyle">P style.</param>
	public void Init(DataNode pDesc, Transform pParent, Style pStyle)
    {
        // This overload is reached when the item is opened outside a MetroMenu.
        Debug.Log("A MetroMenuItem can only be opened by a MetroMenu. Opening parent node... ");
        StartCoroutine(OpenParent());
    }

	/// <summary>
	/// Opens the parent.
	/// </summary>
	/// <returns>The parent.</returns>
    private IEnumerator OpenParent()
    {

        // The item waits until navigation is idle before going back, so that the back request is
        // not issued in the middle of a transition.
        while ((BaseApplication.GetInstance().MenuMgr as EVLAVANMenuManager).IsNavigating())
        {
            yield return null;
        }
        BaseApplication.GetInstance().MenuMgr.NavigateTo("back");
        Destroy(this.gameObject);
    }


    public System.Collections.IEnumerator OnOpen()
    {
        yield return null;
    }


    public System.Collections.IEnumerator OnClose()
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
