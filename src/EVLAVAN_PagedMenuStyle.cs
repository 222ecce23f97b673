/// <summary>
/// Style keys for the paged menu, registered against EVLAVAN_PagedMenu's type name so the key
/// names stay valid if the class is renamed.
/// </summary>
public class EVLAVAN_PagedMenuStyle : InfosEnum
{
    /// <summary>
    /// Makes these Style entries, while EVLAVAN_PagedMenuData's entries are Data.
    /// </summary>
    public override InfosEnum.EnumerationType GetEnumType() { return InfosEnum.EnumerationType.Style; }
    public override string GetRefClassName() { return typeof(EVLAVAN_PagedMenu).Name; }

    /// <summary>
    /// Files the keys under a main menu rather than a menu item.
    /// </summary>
    public override InfosEnum.MenuType GetMenuType() { return InfosEnum.MenuType.Main; }

    public EVLAVAN_PagedMenuStyle(string name, InfosType type, string desc) : base(name, type, desc, null) { }

    /// <summary>
    /// EVLAVAN_PagedMenu puts the ListImage pair on its switch button while in mosaic view and the
    /// MosaicImage pair while in list view.
    /// </summary>
    public static EVLAVAN_PagedMenuStyle ListImage = new EVLAVAN_PagedMenuStyle("EVLAVAN_PagedMenuStyle_ListImage", InfosType.Image, "Icone du bouton pour passer en mode liste.");

    public static EVLAVAN_PagedMenuStyle ListImageColor = new EVLAVAN_PagedMenuStyle("EVLAVAN_PagedMenuStyle_ListImageColor", InfosType.Color, "Couleur du bouton pour passer en mode liste.");

    public static EVLAVAN_PagedMenuStyle MosaicImage = new EVLAVAN_PagedMenuStyle("EVLAVAN_PagedMenuStyle_MosaicImage", InfosType.Image, "Icone du bouton pour passer en mode mosaïque.");

    public static EVLAVAN_PagedMenuStyle MosaicImageColor = new EVLAVAN_PagedMenuStyle("EVLAVAN_PagedMenuStyle_MosaicImageColor", InfosType.Color, "Couleur du bouton pour passer en mode mosaïque.");

    /// <summary>
    /// ButtonColor colours unselected page buttons; ButtonColorSelected colours the current one,
    /// which ChangePage also makes non-interactable and scales to 1, against 0.75 for the others.
    /// </summary>
    public static EVLAVAN_PagedMenuStyle ButtonColor = new EVLAVAN_PagedMenuStyle("EVLAVAN_PagedMenuStyle_ButtonColor", InfosType.Color, "Couleur des boutons de pages lorsque non sélectionnés.");

    public static EVLAVAN_PagedMenuStyle ButtonColorSelected = new EVLAVAN_PagedMenuStyle("EVLAVAN_PagedMenuStyle_ButtonColorSelected", InfosType.Color, "Couleur des boutons de pages lorsque sélectionné.");
}
