/*
 * Declares the grid item's style entries as static instances, each pairing a key string with an
 * InfosType and a description. The item's Init reads Image, Image_Color and BackgroundColor, and
 * Select switches to BackgroundSelectedColor.
 */
using UnityEngine;

public class EVLAVAN_GridSelectorMenuItemStyle : InfosEnum
{

    /// <summary>
    /// Every key carries the EVLAVAN_GridSelectorMenuItem_ prefix, matching the class name that
    /// GetRefClassName returns.
    /// </summary>
    public static EVLAVAN_GridSelectorMenuItemStyle Image = new EVLAVAN_GridSelectorMenuItemStyle("EVLAVAN_GridSelectorMenuItem_image", InfosEnum.InfosType.Image, "Référence de l'image");
    public static EVLAVAN_GridSelectorMenuItemStyle Image_Color = new EVLAVAN_GridSelectorMenuItemStyle("EVLAVAN_GridSelectorMenuItem_imageColor", InfosEnum.InfosType.Color, "Couleur de l'icône");
    public static EVLAVAN_GridSelectorMenuItemStyle BackgroundColor = new EVLAVAN_GridSelectorMenuItemStyle("EVLAVAN_GridSelectorMenuItem_BgColor", InfosEnum.InfosType.Color, "Couleur de Fond");
    public static EVLAVAN_GridSelectorMenuItemStyle BackgroundSelectedColor = new EVLAVAN_GridSelectorMenuItemStyle("EVLAVAN_GridSelectorMenuItem_BgSelectedColor", InfosEnum.InfosType.Color, "Couleur de Fond lorsque séléctionné");
    /// <summary>
    /// This is a Vector4 entry; its description fixes the component order as left, top, right,
    /// bottom.
    /// </summary>
    public static EVLAVAN_GridSelectorMenuItemStyle Image_Padding = new EVLAVAN_GridSelectorMenuItemStyle("EVLAVAN_GridSelectorMenuItem_padding", InfosEnum.InfosType.Vector4, "Padding de l'image dans l'item (left, top, right, bottom)");
    /// <summary>
    /// Both text entries are of String type and name a text style rather than hold a colour. The
    /// second is for the breadcrumb, or parent, state.
    /// </summary>
    public static EVLAVAN_GridSelectorMenuItemStyle TextStyle = new EVLAVAN_GridSelectorMenuItemStyle("EVLAVAN_GridSelectorMenuItem_textStyle", InfosEnum.InfosType.String, "Réference sur le style du text");
    public static EVLAVAN_GridSelectorMenuItemStyle TextBreadcrumbStyle = new EVLAVAN_GridSelectorMenuItemStyle("EVLAVAN_GridSelectorMenuItem_textBreadcrumbStyle", InfosEnum.InfosType.String, "Réference sur le style du text en état de parent");
    
    public override string GetRefClassName()
    {
        return "EVLAVAN_GridSelectorMenuItem";
    }

    public override InfosEnum.EnumerationType GetEnumType()
    {
        return InfosEnum.EnumerationType.Style;
    }

    public override InfosEnum.MenuType GetMenuType()
    {
        return InfosEnum.MenuType.MenuItem;
    }

    public EVLAVAN_GridSelectorMenuItemStyle(string name, InfosEnum.InfosType type, string desc)
        : base(name, type, desc)
    {
    }
}
