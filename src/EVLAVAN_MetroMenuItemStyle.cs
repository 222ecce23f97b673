/*
 * Declares three style entries: a normal and a selected background colour and an icon image. The
 * overrides tie them to the class named MetroMenuItem as a Style enumeration of menu-item type.
 */
using UnityEngine;

public class EVLAVAN_MetroMenuItemStyle : InfosEnum {
    public static EVLAVAN_MetroMenuItemStyle BackgroundColor = new EVLAVAN_MetroMenuItemStyle("MetroMenuItem_background_color", InfosEnum.InfosType.Color, "Couleur de fond");
    public static EVLAVAN_MetroMenuItemStyle BackgroundColorSelected = new EVLAVAN_MetroMenuItemStyle("MetroMenuItem_background_selected_color", InfosEnum.InfosType.Color, "Couleur de fond lorsque sélectionné");
    public static EVLAVAN_MetroMenuItemStyle icon = new EVLAVAN_MetroMenuItemStyle("MetroMenuItem_icon", InfosEnum.InfosType.Image, "Icone de l'objet");


    public override InfosEnum.EnumerationType GetEnumType() {
        return InfosEnum.EnumerationType.Style;
    }

    /// <summary>
    /// This returns MetroMenuItem, the same name the keys above use as their prefix, rather than
    /// this class's own name.
    /// </summary>
    public override string GetRefClassName() {
        return "MetroMenuItem";
    }

    public override InfosEnum.MenuType GetMenuType() {
        return InfosEnum.MenuType.MenuItem;
    }

    public EVLAVAN_MetroMenuItemStyle(string name, InfosEnum.InfosType type, string desc)
        : base(name, type, desc) {
    }
}
