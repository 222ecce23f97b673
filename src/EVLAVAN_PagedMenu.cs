/*
 * Lists a data node's children as paged items sorted by distance, with up to eleven numbered page
 * buttons and a switch between mosaic and list layouts. Init must run first, as it sets
 * CurrentData and the style, builds the buttons and starts the InstantiateItems coroutine for page
 * 0. Later page changes go through ChangePage, which stops coroutines, destroys the shown items,
 * reloads them from the new offset and has ShowButtons relabel the slots. The ellipsis positions
 * carry over from one ShowButtons call to the next. OnOpen and OnClose start a slide, and closing
 * destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

public class EVLAVAN_PagedMenu : MonoBehaviour, IMenu<EVLAVAN_PagedMenuStyle, EVLAVAN_PagedMenuData>
{
	/// <summary>
	/// Items per page; pages are children divided by this, rounded up, so 40 children give 3 mosaic
	/// pages and 1 list page.
	/// </summary>
	public int mosaicItemCount = 16;
	public int listItemCount = 50;

	public float slidingAnimDuration = 0.25f;

	public Vector2 mosaicSize = new Vector2(230, 230);
	public Vector2 listSize = new Vector2(180, 75);

	public GameObject gridParent;
	public GameObject buttonPrefab;
	public Image switchImage;
	public Text switchText;

	/// <summary>
	/// False means mosaic; the switch button shows the other layout's icon.
	/// </summary>
	private bool isInListView = false;


	// Index en cours de création
	private int index = 0;

	// page en cours
	private int pageNumber = 0;

	// index du bouton page en cours
	private int lastButtonIndex = 0;

	private List<EVLAVAN_PagedMenuItem> currentItems = new List<EVLAVAN_PagedMenuItem>();

	// référence vers le style
	private Style style;

	private const string mosaicID = "DPT_PagedList_Mosaic";
	private const string listID = "DPT_PagedList_List";

	/// <summary>
	/// Static, so it is shared by every instance; a Point map object here replaces the location
	/// module as the distance reference.
	/// </summary>
	public static DataNode orderingRef = null;
	#region IMenu

	public RectTransform RectTr
	{
		get; set;
	}

	public DataNode CurrentData
	{
		get; set;
	}

	public bool IsSelected
	{
		get; set;
	}

	public bool IsPopup
	{
		get
		{
			return false;
		}
	}

	public void Init(DataNode data, Transform pParent, Style pStyle)
	{
		((EVLAVANMenuManager)BaseApplication.GetInstance().MenuMgr).SetOpaque();
		RectTr = GetComponent<RectTransform>();
		// Zero offsets make the rect match its anchors; the position below keeps it out of view
		// until OnOpen.
		RectTr.offsetMin = RectTr.offsetMax = Vector2.zero;
		CurrentData = data;
		RectTr.anchoredPosition = new Vector2(0, -1200);
		transform.SetParent(pParent, false);
		style = pStyle;
		switchImage.sprite = style.GetSprite(isInListView ? EVLAVAN_PagedMenuStyle.MosaicImage : EVLAVAN_PagedMenuStyle.ListImage);
		switchImage.color = style.GetColor(isInListView ? EVLAVAN_PagedMenuStyle.MosaicImageColor : EVLAVAN_PagedMenuStyle.ListImageColor);
		gridParent.GetComponent<GridLayoutGroup>().cellSize = mosaicSize;

		ShowButtons();
		StartCoroutine(InstantiateItems(isInListView ? listItemCount : mosaicItemCount));
	}

	private IEnumerator InstantiateItems(int count)
	{
		Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();

		List<DataNode> children = OrderWithDistance(CurrentData.Children);
		// Reads from offset count * pageNumber + index: with 16 per page, page 2 starts at child
		// 32 and stops at 16 items or at the list end.
		while (currentItems.Count < count && index + (count * pageNumber) < children.Count)
		{
			DataNode item = children[index + (count * pageNumber)];

			// Children with another template are skipped but still advance index, so the loop
			// reads further ahead.
			if (item.Behaviour.MenuItemTemplate == typeof(EVLAVAN_PagedMenuItem).Name)
			{
				GameObject template;

				if (!templates.ContainsKey(item.Behaviour.MenuItemTemplate))
				{
					template = Resources.Load<GameObject>(item.Behaviour.MenuItemTemplate);
					templates.Add(item.Behaviour.MenuItemTemplate, template);
				}
				else
				{
					template = templates[item.Behaviour.MenuItemTemplate];
				}

				GameObject go = Instantiate(template);
				EVLAVAN_PagedMenuItem script = go.GetComponent<EVLAVAN_PagedMenuItem>();
				script.Init(item, gridParent.transform, item.Behaviour.MenuItemStyle);

				if (isInListView)
				{
					script.ChangeView(isInListView);
				}
				currentItems.Add(script);
			}			
			index++;
		}
		yield return null;

		// Runs over several frames, so currentItems must not change meanwhile; ChangePage stops
		// all coroutines before clearing it, as changing a List during foreach throws.
		foreach (EVLAVAN_PagedMenuItem i in currentItems)
		{
			i.LoadImage();
			yield return null;
		}
	}

	List<DataNode> OrderWithIsochrones(List<DataNode> pNodes)
	{
		IsochroneModule isoMd;
		if (BaseApplication.GetModule(out isoMd))
		{
			pNodes = pNodes.OrderBy(n => isoMd.GetSmallestZoneValue(n, ORS.IsochroneRangeType.Distance, ORS.TransportProfile.DrivingCar)).ToList();
		}
		return pNodes;
	}

	/// <summary>
	/// Sorts by squared distance from orderingRef's point, else the location module's point, else
	/// the origin; tracks use their first point, other nodes go last, and OrderBy keeps ties in
	/// input order.
	/// </summary>
	List<DataNode> OrderWithDistance(List<DataNode> pNodes)
	{
		
		Vector3 refPoint = Vector3.zero;

		YouAreHerePOI location;
		if (BaseApplication.GetModule(out location))
		{
			refPoint = location.WorldCoordinates;
		}

		if(orderingRef != null && orderingRef.MapObject != null && orderingRef.MapObject is Point)
		{
			refPoint = (orderingRef.MapObject as Point).WorldCoordinates;
		}

		return pNodes.OrderBy(node =>
		{
			if (node.MapObject is Track) return (((Track)node.MapObject).Points[0] - refPoint).sqrMagnitude;
			if (node.MapObject is Point) return (((Point)node.MapObject).WorldCoordinates - refPoint).sqrMagnitude;
			return float.MaxValue;
		}).ToList();
	}

	private void DestroyItems(int count)
	{
		// DestroyItems(0) empties the page; Unity's Destroy takes effect at the end of the frame.
		while (currentItems.Count > count)
		{
			EVLAVAN_PagedMenuItem lastEVLAVANPagedMenuItem = currentItems.Last();
			Destroy(lastEVLAVANPagedMenuItem.gameObject);
			currentItems.Remove(lastEVLAVANPagedMenuItem);
		}

		System.Runtime.GCSettings.LargeObjectHeapCompactionMode = System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;
		System.GC.Collect();
	}

	public IEnumerator OnClose()
	{
		// Returns after one frame while the slide runs on; Anim destroys the object at its end.
		StartCoroutine(Anim(RectTr.anchoredPosition, new Vector2(-1200, 0), true));
		yield return null;
	}

	public IEnumerator OnOpen()
	{
		StartCoroutine(Anim(new Vector2(-1200, 0), Vector2.zero, false));
		yield return null;
	}

	/// <summary>
	/// factor grows by deltaTime / slidingAnimDuration each frame, so 0.25 s at 60 fps takes about
	/// 15 frames.
	/// </summary>
	IEnumerator Anim(Vector2 start, Vector2 final, bool destroy)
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
		{
			Destroy(gameObject);
		}
	}

	public void Select(DataNode pNode)
	{
	}

	public void Deselect(DataNode pNode)
	{
	}
	#endregion

	#region View
	public void switchView()
	{
		GridLayoutGroup gridLayoutGroup = gridParent.GetComponent<GridLayoutGroup>();

		int totalPage = CurrentData.Children.Count / (isInListView ? listItemCount : mosaicItemCount);

		isInListView = !isInListView;
		if (isInListView)
		{
			switchText.text = LanguageManager.GetValue(mosaicID);
			gridLayoutGroup.cellSize = listSize;
			gridLayoutGroup.constraintCount = 5;
		}
		else
		{
			switchText.text = LanguageManager.GetValue(listID);
			gridLayoutGroup.cellSize = mosaicSize;
			gridLayoutGroup.constraintCount = 4;
		}

		switchImage.sprite = style.GetSprite(isInListView ? EVLAVAN_PagedMenuStyle.MosaicImage : EVLAVAN_PagedMenuStyle.ListImage);
		switchImage.color = style.GetColor(isInListView ? EVLAVAN_PagedMenuStyle.MosaicImageColor : EVLAVAN_PagedMenuStyle.ListImageColor);

		pageNumber = 0;
		index = 0;

		DestroyItems(0);
		StartCoroutine(InstantiateItems(isInListView ? listItemCount : mosaicItemCount));

		DestroyButtons();
		if (pageNumber < 5)
		{
			ChangePage(pageNumber, pageNumber);
		}
		else if (pageNumber > totalPage - 5)
		{
			ChangePage(pageNumber, 7 + (totalPage - 5 - pageNumber));
		}
		else
		{
			ChangePage(pageNumber, 5);
		}

		currentItems.ForEach((d) => {
			d.ChangeView(isInListView);
		});
	}

	/// <summary>
	/// Maps a page by its first item: mosaic page 3 starts at item 48, which is list page 48 / 50 =
	/// 0.
	/// </summary>
	private void ComputeIndex()
	{
		if (isInListView)
		{
			pageNumber = (pageNumber * mosaicItemCount) / listItemCount;
			index = 0;
		}
		else
		{
			pageNumber = (pageNumber * listItemCount) / mosaicItemCount;
			index = 0;
		}
	}
	#endregion

	#region Buttons

	/// <summary>
	/// Slots showing "...", or -1 if none; the first lies left of the selected slot, the second
	/// right of it.
	/// </summary>
	private int firstElipseIndex = -1;
	private int secondElipseIndex = -1;

	private List<GameObject> buttons = new List<GameObject>();

	private void DestroyButtons()
	{
		// Starts at 1 because buttons[0] is buttonPrefab itself, kept and reused by the next
		// build.
		for (int x = 1; x < buttons.Count; x++)
		{
			Destroy(buttons[x]);
		}
		buttons.Clear();
		// The kept first button is cloned again: it must not hand on its selected (disabled) state.
		buttonPrefab.GetComponent<Button>().interactable = true;
	}

	/// <summary>
	/// buttonIndex is a slot from 0 to 10 and page is zero-based; the new slot is highlighted only
	/// after ShowButtons relabels.
	/// </summary>
	private void ChangePage(int page, int buttonIndex)
	{
		// Remise à zéro de l'ancien bouton
		if (buttons.Count > lastButtonIndex)
		{
			buttons[lastButtonIndex].GetComponentInChildren<Image>().color = style.GetColor(EVLAVAN_PagedMenuStyle.ButtonColor);
			buttons[lastButtonIndex].transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
			buttons[lastButtonIndex].GetComponent<Button>().interactable = true;
		}

		// SPECIAL_CASE --> Dans le cas où on passe de 4 à 6, pour éviter un petit saut, on passe en 5. (et inversement)
		if (lastButtonIndex == 4 && buttonIndex == 6 || lastButtonIndex == 6 && buttonIndex == 4)
		{
			buttonIndex = 5;
		}

		StopAllCoroutines();

		DestroyItems(0);
		pageNumber = page;
		index = 0;

		StartCoroutine(InstantiateItems(isInListView ? listItemCount : mosaicItemCount));

		ShowButtons(buttonIndex);
		buttons[buttonIndex].GetComponentInChildren<Image>().color = style.GetColor(EVLAVAN_PagedMenuStyle.ButtonColorSelected);
		buttons[buttonIndex].transform.localScale = new Vector3(1f, 1f, 1f);
		// Disabled so clicking the current page does nothing; the reset above re-enables it later.
		buttons[buttonIndex].GetComponent<Button>().interactable = false;

		lastButtonIndex = buttonIndex;
	}

	/// <summary>
	/// Creates the slots when the list is empty; beyond eleven pages it moves the ellipses and
	/// renumbers slots around buttonIndex.
	/// </summary>
	private void ShowButtons( int buttonIndex = 0)
	{
		int itemsPerPage = isInListView ? listItemCount : mosaicItemCount;

		int pageCount = Mathf.CeilToInt((float)this.CurrentData.Children.Count / itemsPerPage);
		// At most eleven slots; with more pages, slots 0 to 4 start as pages 1 to 5 and slots 5 to
		// 10 as the last six.
		int visibleButtonCount = Mathf.Min(pageCount, 11);

		Color normalColor = style.GetColor(EVLAVAN_PagedMenuStyle.ButtonColor);

		if (buttons.Count == 0)
		{
			buttons.Add(buttonPrefab);
			buttons[0].GetComponentInChildren<Image>().color = style.GetColor(EVLAVAN_PagedMenuStyle.ButtonColorSelected);
			buttons[0].GetComponentInChildren<Text>().text = "1";
			buttons[0].GetComponent<Button>().onClick.RemoveAllListeners();
			for (int x = 1; x < visibleButtonCount; x++)
			{
				buttons.Add(Instantiate(buttonPrefab));
				buttons[x].transform.SetParent(buttonPrefab.transform.parent);
				buttons[x].GetComponentInChildren<Image>().color = normalColor;
				int buttonNumber = x;

				// SPECIAL CASES
				if (pageCount == visibleButtonCount)
				{
					buttons[x].GetComponentInChildren<Text>().text = (x + 1).ToString();
					buttons[x].GetComponent<Button>().onClick.AddListener(() => { ChangePage(buttonNumber, buttonNumber); });
				}
				else if (x <= 4)
				{
					buttons[x].GetComponentInChildren<Text>().text = (x + 1).ToString();
					buttons[x].GetComponent<Button>().onClick.AddListener(() =>
					{
						ChangePage(buttonNumber, buttonNumber);
					});
				}
				else
				{
					// With 20 pages, slot 5 shows 20 - 6 + 1 = 15 and slot 10 shows 20.
					buttons[x].GetComponentInChildren<Text>().text = (pageCount - (11 - x) + 1).ToString();
					buttons[x].GetComponent<Button>().onClick.AddListener(() => { ChangePage(pageCount - (11 - buttonNumber), buttonNumber); });
				}
			}
			// Slot 0's old listeners were removed above, since the prefab is reused by every
			// build.
			buttons[0].GetComponent<Button>().onClick.AddListener(() => { ChangePage(0, 0); });
			buttons[buttonIndex].transform.localScale = new Vector3(1f, 1f, 1f);
		}

		if (pageCount > visibleButtonCount)
		{
			// Shows a one-based page label and binds the click to that page and slot, undoing the
			// ellipsis styling.
			Action<GameObject, int, int> changeButton = (button, page, index) =>
			{
				button.GetComponentInChildren<Text>().text = page.ToString();
				Button but = button.GetComponentInChildren<Button>();
				but.enabled = true;
				but.interactable = true;
				but.onClick.RemoveAllListeners();
				but.onClick.AddListener(() => { ChangePage(page - 1, index); });
				but.GetComponentInChildren<Image>().enabled = true;
			};

			// True when slot 5 is chosen for a middle page; with 20 pages, that means zero-based
			// pages 5 to 15.
			bool isSpecialCase = buttonIndex == 5 && pageNumber < pageCount - 4 && pageNumber > 4;
			if (isSpecialCase)
			{
				// Slots 3 to 7 centre the chosen page; neighbours inside the band re-centre on
				// slot 5 when clicked.
				for (int x = -2; x < 3; x++)
				{
					if (pageNumber + x < pageCount - 4 && pageNumber + x > 4)
					{
						changeButton(buttons[5 + x], pageNumber + x + 1, 5);
					}
					else
					{
						changeButton(buttons[5 + x], pageNumber + x + 1, 5 + x);
					}
				}
			}
			else
			{
				if (secondElipseIndex != -1 && firstElipseIndex != -1)
				{
					for (int x = -2; x < 3; x++)
					{
						changeButton(buttons[5 + x], int.Parse(buttons[5 + x].GetComponentInChildren<Text>().text), 5 + x);
					}
				}
			}

			if (buttonIndex > 4)
			{
				// Three slots left of the selection, at most 5: slot 6 gives 3 and slot 9 gives 5;
				// slots between the old and new positions are renumbered from a neighbour to stay
				// consecutive.
				int newIndex = Mathf.Min(5, buttonIndex - 3);

				if (firstElipseIndex != -1)
				{
					if (newIndex > firstElipseIndex && !isSpecialCase)
					{
						for (int x = firstElipseIndex; x < newIndex; x++)
						{
							changeButton(buttons[x], int.Parse(buttons[x - 1].GetComponentInChildren<Text>().text) + 1, x);
						}
					}
					else if (newIndex < firstElipseIndex && !isSpecialCase)
					{
						for (int x = firstElipseIndex; x > newIndex; x--)
						{
							changeButton(buttons[x], int.Parse(buttons[x + 1].GetComponentInChildren<Text>().text) - 1, x);
						}
					}
				}

				firstElipseIndex = newIndex;

				GameObject current = buttons[firstElipseIndex];
				current.GetComponentInChildren<Text>().text = "...";
				current.GetComponentInChildren<Image>().enabled = false;
				current.GetComponentInChildren<Button>().enabled = false;
			}
			else
			{
				if (firstElipseIndex != -1)
				{
					// With the selection back among the first five slots, slots 2 to 5 become
					// consecutive after slot 1.
					for (int x = 0; x < 4; x++)
					{
						changeButton(buttons[2 + x], int.Parse(buttons[2 + x - 1].GetComponentInChildren<Text>().text) + 1, 2 + x);
					}
					firstElipseIndex = -1;
				}
			}

			if (buttonIndex < 6)
			{
				// Three slots right of the selection, at least 5: slot 0 gives 5 and slot 4 gives
				// 7.
				var newIndex = Mathf.Max(5, buttonIndex + 3);

				if (secondElipseIndex != -1)
				{
					if (newIndex < secondElipseIndex && !isSpecialCase)
					{
						for (int x = secondElipseIndex; x > newIndex; x--)
						{
							changeButton(buttons[x], int.Parse(buttons[x + 1].GetComponentInChildren<Text>().text) - 1, x);
						}
					}
					else if (newIndex > secondElipseIndex && !isSpecialCase)
					{
						for (int x = secondElipseIndex; x < newIndex; x++)
						{
							changeButton(buttons[x], int.Parse(buttons[x - 1].GetComponentInChildren<Text>().text) + 1, x);
						}
					}
				}

				secondElipseIndex = newIndex;

				GameObject current = buttons[secondElipseIndex];
				current.GetComponentInChildren<Text>().text = "...";
				current.GetComponentInChildren<Image>().enabled = false;
				current.GetComponentInChildren<Button>().enabled = false;
			}
			else
			{
				if (secondElipseIndex != -1)
				{
					// Slots 8 down to 4, skipping the first ellipsis, take one less than the right
					// neighbour, or one more than the left one when the right shows "...".
					for (int x = 0; x < 5; x++)
					{
						int value;
						if (8 - x != firstElipseIndex)
						{
							if (int.TryParse(buttons[8 - x + 1].GetComponentInChildren<Text>().text, out value))
							{
								changeButton(buttons[8 - x], value - 1, 8 - x);
							}
							else
							{
								changeButton(buttons[8 - x], int.Parse(buttons[8 - x - 1].GetComponentInChildren<Text>().text) + 1, 8 - x);
							}
							
						}
					}
					secondElipseIndex = -1;
				}
			}
		}

		for (int x = 0; x < buttons.Count; x++)
		{
			// Integer division: 40 children at 16 per page give 2, so slots 0 to 2 show.
			if (x <= this.CurrentData.Children.Count / itemsPerPage)
			{
				buttons[x].SetActive(true);
			}
			else
			{
				buttons[x].SetActive(false);
			}
		}
	}
	#endregion

}
