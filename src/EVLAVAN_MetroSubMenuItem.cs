/*
 * Declares the style and data keys of a Metro submenu button, and a plain wrapper class that
 * builds one such button from a Resources prefab, fills in its icon, colour and label, places it
 * on a block grid and fades it in or out. The wrapper is not a MonoBehaviour, so every coroutine
 * runs on the first MonoBehaviour found on the instantiated prefab. The owner constructs the
 * wrapper under a parent transform, then calls SetPositionAndSize, then FadeIn or FadeOut.
 */
using UnityEngine;
using TMPro;

using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;


/**
 * Available styles for a $EVLAVAN_MetroSubMenuItem.
 */
public class EVLAVAN_MetroSubMenuItemStyle : InfosEnum
{
    public override InfosEnum.EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "MetroSubMenuItem";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.MenuItem;
    }

    public static EVLAVAN_MetroSubMenuItemStyle BackgroundColor = new EVLAVAN_MetroSubMenuItemStyle("MetroMenuItem_background_color", InfosType.Color, "Couleur de fond");
    public static EVLAVAN_MetroSubMenuItemStyle icon = new EVLAVAN_MetroSubMenuItemStyle("MetroMenuItem_icon", InfosType.Image, "Icone de l'objet");

    public EVLAVAN_MetroSubMenuItemStyle(string name, InfosType type, string desc) : base(name, type, desc)
    {
    }
}




/**
 * Structure de données représentant une entrée de la structure de données JSON utilisée par un $EVLAVAN_MetroSubMenuItem.
 *
 * @copydoc InfosEnum
 */

public class EVLAVAN_MetroSubMenuItemData : InfosEnum
{
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Data;
    }

    public override string GetRefClassName()
    {
        return "MetroSubMenuItem";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.MenuItem;
    }

    public EVLAVAN_MetroSubMenuItemData(string name, InfosType type, string desc) : base(name, type, desc)
    {
    }
}




/// A EVLAVAN_MetroSubMenuItem is a child button of a $EVLAVAN_MetroMenuItem, shown in its submenu and navigating to its own data node when clicked.

public class EVLAVAN_MetroSubMenuItem
{
	private int childCount;
    DataNode currentData;
	private string name;
	private Style style;
    
    GameObject reference;
    RectTransform rectTransform;

	ButtonSize preferedSize;

	private float actualAlpha;

    public EVLAVAN_MetroSubMenuItem(DataNode data, Transform parent){
		this.currentData = data;
		name = data.Name;
		style = data.Behaviour.MenuItemStyle;

		// MenuItemTemplate is used as a Resources path; the instance is created directly under the
		// given parent.
		this.reference = (GameObject.Instantiate (Resources.Load(data.Behaviour.MenuItemTemplate), parent) as GameObject);
        rectTransform = reference.GetComponent<RectTransform>();
		SetDataToUi();
		// Only direct children are counted; the owner reads this through GetChildCount to pick the
		// button size.
		childCount = data.Children.Count;
	}


	/// <summary>
	/// Sets the data to UI.
	/// </summary>
    private void SetDataToUi()
    {
		reference.transform.Find ("Icon").GetComponent<Image> ().sprite = style.GetSprite (EVLAVAN_MetroSubMenuItemStyle.icon);

		// GetComponentInChildren returns the first Image found, checking the root object before
		// its children.
		if(style.InfoExist(EVLAVAN_MetroSubMenuItemStyle.BackgroundColor))
			reference.GetComponentInChildren<Image>().color = style.GetColor(EVLAVAN_MetroSubMenuItemStyle.BackgroundColor);

		reference.transform.Find ("Text").GetComponent<TextMeshProUGUI> ().text = name;
		reference.GetComponent<Button> ().onClick.AddListener (OnClick);

    }

	/// Changes the size and position of the UI element.

	public void SetPositionAndSize((int,int) pos, float sizeOfOneBlock, float spacing, ButtonSize _preferedSize){
		(int,int) thisbuttonsize = GridUtils.ButtonSizeToTuple (_preferedSize);


		// Grid cells are sizeOfOneBlock plus spacing apart and rows grow downward, for example pos
		// (2,1), block 100 and spacing 10 give (220, -110).
		rectTransform.localPosition = new Vector2 (pos.Item1 * (sizeOfOneBlock + spacing), -(pos.Item2 * (sizeOfOneBlock + spacing)));
		// Spacing is added once between each pair of blocks, so a 2 by 1 button with block 100 and
		// spacing 10 is 210 by 100.
		rectTransform.sizeDelta = new Vector2 (thisbuttonsize.Item1, thisbuttonsize.Item2) * sizeOfOneBlock;
		rectTransform.sizeDelta += new Vector2 (spacing * (thisbuttonsize.Item1 - 1), spacing * (thisbuttonsize.Item2 - 1));

		preferedSize = _preferedSize;

		// Runs after the new size is set, because the truncation check depends on it.
		reference.GetComponent<MonoBehaviour> ().StartCoroutine (SetTextToFull ());
	} 

	/// Ajuste la taille du texte en fonction de l'overflow

	private IEnumerator SetTextToFull(){
		// Waits one frame so TextMeshPro has laid out the text before isTextTruncated is read.
		yield return null;
		if (reference.transform.Find ("Text").GetComponent<TextMeshProUGUI> ().isTextTruncated) {
			
			// A longSmall button first moves the icon to the left and gives the text a wider box,
			// then waits another frame and stops if the text now fits.
			if (preferedSize == ButtonSize.longSmall) {

				RectTransform iconRect = reference.transform.Find("Icon").GetComponent<RectTransform> (); 
				iconRect.anchorMin = new Vector2 (0.05f, 0.05f);
				iconRect.anchorMax = new Vector2 (0.3f, 0.95f);
				RectTransform textRect = reference.transform.Find("Text").GetComponent<RectTransform> (); 
				textRect.anchorMin = new Vector2 (0.4f, 0.1f);
				textRect.anchorMax = new Vector2 (0.9f, 0.9f);
				yield return null;
				if (!reference.transform.Find ("Text").GetComponent<TextMeshProUGUI> ().isTextTruncated)
					yield break;
			}
			// If the text is still truncated, the icon is removed and the text takes the central
			// 80 percent of the button.
			GameObject.Destroy(reference.transform.Find ("Icon").gameObject);

			RectTransform trans = reference.transform.Find("Text").GetComponent<RectTransform> (); 
			trans.anchorMin = new Vector2 (0.1f, 0.1f);
			trans.anchorMax = new Vector2 (0.9f, 0.9f);
		}

	}

	void OnClick(){
		BaseApplication.GetInstance ().MenuMgr.NavigateTo (currentData);
	}


	public void FadeIn(float duration){
		reference.GetComponent<MonoBehaviour>().StartCoroutine(FadeInternal(duration, 1));
		// Interactable changes at once while the alpha changes over the following frames.
		reference.GetComponentInChildren<Button> ().interactable = true;

	}

	public void FadeOut(float duration){
		reference.GetComponent<MonoBehaviour>().StartCoroutine(FadeInternal(duration, 0));
		reference.GetComponentInChildren<Button> ().interactable = false;

	}

	/// <summary>
	/// Lerps every Graphic's alpha from actualAlpha to final; with duration 0.25 at 60 frames per
	/// second this takes about 15 frames, and a zero duration makes factor infinite so Lerp clamps
	/// to final in one frame.
	/// </summary>
	private IEnumerator FadeInternal(float duration,int final){
		float factor = 0;
		while (factor < 1) {
			factor += Time.deltaTime / duration;
			foreach (Graphic childgraph in reference.GetComponentsInChildren<Graphic>()) {
				childgraph.color = new Color (childgraph.color.r, childgraph.color.g, childgraph.color.b, Mathf.Lerp (actualAlpha, final, factor));
			}
			yield return null;
		}
		foreach (Graphic childgraph in reference.GetComponentsInChildren<Graphic>()) {
			childgraph.color = new Color (childgraph.color.r, childgraph.color.g, childgraph.color.b, final);
		}
		// Only set when a fade completes, so the next fade starts from this value; it starts at 0.
		actualAlpha = final;
	}

	public int GetChildCount(){
		return childCount;
	}

}
