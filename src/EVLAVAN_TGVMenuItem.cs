using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/**
 * Available styles for a $EVLAVAN_TGVMenuItem.
 */
public class EVLAVAN_TGVMenuItemStyle : InfosEnum
{
    public override InfosEnum.EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "TGVMenuItem";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.MenuItem;
    }

    /// <summary>
    /// This reuses the MetroMenuItem key names, so the same style entries apply to both item types.
    /// </summary>
    public static EVLAVAN_TGVMenuItemStyle BackgroundColor = new EVLAVAN_TGVMenuItemStyle("MetroMenuItem_background_color", InfosType.Color, "Couleur de fond");
	public static EVLAVAN_TGVMenuItemStyle icon = new EVLAVAN_TGVMenuItemStyle("MetroMenuItem_icon", InfosType.Image, "Icone de l'objet");
	public static EVLAVAN_TGVMenuItemStyle Size = new EVLAVAN_TGVMenuItemStyle("TGVMenuItem_size", InfosType.Vector2, "Taille en nombre de cases de l'élément");

    public EVLAVAN_TGVMenuItemStyle(string name, InfosType type, string desc) : base(name, type, desc)
    {

    }
}




/**
 * Structure de données représentant une entrée de la structure de données JSON utilisée par un $EVLAVAN_TGVMenuItem.
 *
 * @copydoc InfosEnum
 */

public class EVLAVAN_TGVMenuItemData : InfosEnum
{
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Data;
    }

    public override string GetRefClassName()
    {
        return "TGVMenuItem";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.MenuItem;
    }

    public EVLAVAN_TGVMenuItemData(string name, InfosType type, string desc) : base(name, type, desc)
    {

    }
}


/// <summary>
/// This is a simple icon button: it sets its icon, background colour and label from the style and
/// data, and has no click behaviour of its own in this class.
/// </summary>
public class EVLAVAN_TGVMenuItem : MonoBehaviour,IMenu<EVLAVAN_TGVMenuItemStyle,EVLAVAN_TGVMenuItemData> {

	public RectTransform RectTr { get; set; }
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

		/**
	 * Fonction appelée (par reflexion depuis le $MenuManager lors du parsing de la structure de données JSON d'un menu auto-généré permettant d'initialiser l'item de menu à partir des informations fournies :
	 *
	 * @param desc				$DataNode associé a l'item
	 * @param parent			$Transform parent de l'item
	 * 
	 */
	public void Init(DataNode data, Transform parent, Style _style) {
		
		CurrentData = data;
		this.name = data.Name;
        RectTr = this.gameObject.GetComponent<RectTransform>();
        // Passing false keeps the prefab's local layout under the new parent.
        transform.SetParent(parent, false);
		transform.Find ("Icon").GetComponent<Image> ().sprite = _style.GetSprite (EVLAVAN_TGVMenuItemStyle.icon);
		this.GetComponent<Image>().color= (_style.GetColor (EVLAVAN_TGVMenuItemStyle.BackgroundColor));
		// This uses a legacy UI Text component, not TextMeshPro, so the prefab's Text child must
		// carry that component.
		transform.Find ("Text").GetComponent<Text> ().text = CurrentData.Name;
	}




	//---------------------------------------- FONCTIONS OBLIGATOIRES ----------------------------------------

	/// <summary>
	/// Fonction de fermeture de l'item de menu.
	/// </summary>
	public IEnumerator OnClose()
	{
		yield break;
	}

	/// <summary>
	/// Fonction d'initialisation de l'item de menu.
	/// </summary>
	public IEnumerator OnOpen()
	{
		yield break;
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
}
