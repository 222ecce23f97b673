using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/**
 * Available styles for a $EVLAVAN_PagedMenuItem.
 */
public class EVLAVAN_PagedMenuItemStyle : InfosEnum
{
    public override InfosEnum.EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "EVLAVAN_PagedMenuItem";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.MenuItem;
    }

    public static EVLAVAN_PagedMenuItemStyle MosaicBackgroundImage = new EVLAVAN_PagedMenuItemStyle("MosaicBackgroundImage", InfosType.Image, "L'image de fond des items du menu mosaique. Null par défaut.");
    public static EVLAVAN_PagedMenuItemStyle MosaicBackgroundColor = new EVLAVAN_PagedMenuItemStyle("MosaicBackgroundColor", InfosType.Image, "Color de l'image de fond des items du menu mosaique. Blanc par defaut.");
    public static EVLAVAN_PagedMenuItemStyle MosaicBackgroundOutline = new EVLAVAN_PagedMenuItemStyle("MosaicBackgroundOutline", InfosType.Image, "Couleur du contour des items du menu mosaique. Vert par defaut.");

    public static EVLAVAN_PagedMenuItemStyle SubImage = new EVLAVAN_PagedMenuItemStyle("SubImage", InfosType.Image, "Sous-image utilisée dans les deux vues.");
    public static EVLAVAN_PagedMenuItemStyle SubImageColor = new EVLAVAN_PagedMenuItemStyle("SubImageColor", InfosType.Image, "Couleur de la sous-image (utilisée dans les deux vues).");

    public static EVLAVAN_PagedMenuItemStyle ImagePlaceholder = new EVLAVAN_PagedMenuItemStyle("EVLAVAN_PagedMenuItemStyle_ImagePlaceholder", InfosType.Image, "Image par defaut lorsque aucune image n'est présente dans le flux.");

    public EVLAVAN_PagedMenuItemStyle(string name, InfosType type, string desc) : base(name, type, desc)
    {

    }
}




/**
 * Structure de données représentant une entrée de la structure de données JSON utilisée par un $EVLAVAN_PagedMenuItem.
 *
 * @copydoc InfosEnum
 */

public class EVLAVAN_PagedMenuItemData : InfosEnum
{
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Data;
    }

    public override string GetRefClassName()
    {
        return "EVLAVAN_PagedMenuItem";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.MenuItem;
    }

    public EVLAVAN_PagedMenuItemData(string name, InfosType type, string desc) : base(name, type, desc)
    {

    }
}

/// A EVLAVAN_PagedMenuItem displays an entry either as a mosaic tile or as a list row. Each one is composed of a picture, a title and a subtitle.
public class EVLAVAN_PagedMenuItem : MonoBehaviour,IMenu<EVLAVAN_PagedMenuItemStyle,EVLAVAN_PagedMenuItemData>
{
	//---------- References from UI ----------
	public GameObject mosaicView;
	public GameObject listView;
	private TextMeshProUGUI mosaicTitle;
	private TextMeshProUGUI mosaicSubTitle;
	private TextMeshProUGUI listTitle;
	private TextMeshProUGUI listSubTitle;
	private RawImage mosaicImage;
	private RawImage listImage;
	private RawImage mosaicBackground;
	private Image mosaicSubImage;
	private Image listSubImage;
	//---------- Content ----------


    public RectTransform RectTr { get; set; }
    /// The $DataNode structure associated to the item's current data.
    public DataNode CurrentData
    {
        get;
        set;
    }


	// Menu Style
	private Style style;


    /// True if the item has been selected by the user.
    public bool IsSelected
    {
        get;
        set;
    }

	private bool isInListView;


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



	/**
	 * Fonction appelée (par reflexion depuis le $MenuManager lors du parsing de la structure de données JSON d'un menu auto-généré permettant d'initialiser l'item de menu à partir des informations fournies :
	 *
	 * @param desc				$DataNode associé a l'item
	 * @param parent			$Transform parent de l'item
	 * 
	 */
	public void Init(DataNode data, Transform pParent, Style pStyle) {

		string subTitle = "";
        CurrentData = data;
        RectTr = this.GetComponent<RectTransform>();
        transform.SetParent(pParent);

		style = pStyle;

		//----- Mosaic view data -----
		mosaicBackground = mosaicView.transform.Find ("Background").GetComponent<RawImage> ();
		mosaicBackground.texture = style.GetTexture2D (EVLAVAN_PagedMenuItemStyle.MosaicBackgroundImage, FilterMode.Trilinear, TextureWrapMode.Clamp);
		mosaicBackground.color=style.GetColor (EVLAVAN_PagedMenuItemStyle.MosaicBackgroundColor);
		mosaicBackground.GetComponent<Outline> ().effectColor = style.GetColor (EVLAVAN_PagedMenuItemStyle.MosaicBackgroundOutline);

		mosaicSubImage = mosaicBackground.transform.Find ("SubImage").GetComponent<Image> ();
		mosaicSubImage.sprite = style.GetSprite (EVLAVAN_PagedMenuItemStyle.SubImage);
		mosaicSubImage.color = style.GetColor (EVLAVAN_PagedMenuItemStyle.SubImageColor);

		mosaicTitle=mosaicBackground.transform.Find ("Title").GetComponent<TextMeshProUGUI> ();
		mosaicTitle.text = CurrentData.Name;

		// The subtitle takes the first non-empty field among city, address and departure, and
		// stays empty if none is set.
		if (!string.IsNullOrEmpty (CurrentData.ContentNode ["city"].Value))
			subTitle = CurrentData.ContentNode ["city"].Value;
		else if (!string.IsNullOrEmpty (CurrentData.ContentNode ["address"].Value))
			subTitle = CurrentData.ContentNode ["address"].Value;
		else if (!string.IsNullOrEmpty (CurrentData.ContentNode ["departure"].Value))
			subTitle = CurrentData.ContentNode ["departure"].Value;

		mosaicSubTitle=mosaicBackground.transform.Find ("SubTitle").GetComponent<TextMeshProUGUI> ();
		mosaicSubTitle.text = subTitle;

		//----- List view data -----
		listSubImage = listView.transform.Find ("SubImage").GetComponent<Image> ();
		// The list view reuses the mosaic sprite, so the mosaic sub-image has to be set first.
		listSubImage.sprite = mosaicSubImage.sprite;
		listSubImage.color = style.GetColor (EVLAVAN_PagedMenuItemStyle.SubImageColor);

		listTitle=listView.transform.Find ("Title").GetComponent<TextMeshProUGUI> ();
		listTitle.text = CurrentData.Name;
		listSubTitle=listView.transform.Find ("SubTitle").GetComponent<TextMeshProUGUI> ();
		listSubTitle.text = subTitle;


	}
		
	/// <summary>
	/// This must run after Init, because it depends on mosaicBackground and style.
	/// </summary>
	public void LoadImage(){
		
		Texture2D tex = null;
		// When images exist, the first one is used. Otherwise the first media with type photo is
		// used, and if neither gives a texture, the style placeholder is used.
		if (Utils.JsonNodeContainsKey (CurrentData.ContentNode, "images")) {
			tex = MediaManager.GetInstance ().GetTexture (CurrentData.ContentNode ["images"] [0].Value, FilterMode.Trilinear, TextureWrapMode.Clamp);
		} else {
			for (int i = 0; i < CurrentData.ContentNode ["medias"].Count; i++) {
				if (CurrentData.ContentNode ["medias"] [i] ["type"].Value == "photo") {
					tex = MediaManager.GetInstance ().GetTexture (CurrentData.ContentNode ["medias"] [i] ["url"].Value, FilterMode.Trilinear, TextureWrapMode.Clamp);
					break;
				}
			}
		}
		if (tex == null)
			tex = style.GetTexture2D(EVLAVAN_PagedMenuItemStyle.ImagePlaceholder, FilterMode.Trilinear, TextureWrapMode.Clamp);
		mosaicImage = mosaicBackground.transform.Find ("Mask/MainImage").GetComponent<RawImage> ();
		mosaicImage.texture = tex;
		// The image is fitted to its mask parent after the texture is assigned, so that the new
		// texture's size is used.
		Utils.FitRectTr (mosaicImage, (RectTransform)mosaicImage.transform.parent);
	}

	public void OnClick(){
		BaseApplication.GetInstance ().MenuMgr.NavigateTo (CurrentData);
	}




    //---------------------------------------- FONCTIONS OBLIGATOIRES ----------------------------------------

    /// <summary>
    /// Fonction de fermeture de l'item de menu.
    /// </summary>
    public IEnumerator OnClose()
    {
        yield return null;
    }

    /// <summary>
    /// Fonction d'initialisation de l'item de menu.
    /// </summary>
    public IEnumerator OnOpen()
    {
        yield return null;
    }

    /// <summary>
    /// Select the specified pNode.
    /// </summary>
    /// <param name="pNode">P node.</param>
    public void Select(DataNode pNode)
    {

    }

    /// <summary>
    /// Deselect the specified pNode.
    /// </summary>
    /// <param name="pNode">P node.</param>
    public void Deselect(DataNode pNode)
    {

    }

	public void ChangeView(bool list){
		// Nothing happens when the requested view is already shown. isInListView starts false,
		// which assumes the mosaic view is active in the prefab.
		if (list!=isInListView) {
			if (list) {
				mosaicView.SetActive (false);
				listView.SetActive (true);
			} else {
				mosaicView.SetActive (true);
				listView.SetActive (false);
			}
			isInListView = list;
		}
	}

}
