/*
 * Declares the colour keys read by EVLAVAN_FicheOnglets: separator colour, selected and unselected
 * zone colours, and selected and unselected text colours. The overrides file them as a Style
 * enumeration linked to EVLAVAN_FicheOnglets under the Main menu type.
 */
using UnityEngine;

public class EVLAVAN_FicheOngletsStyle : InfosEnum
{
    public static EVLAVAN_FicheOngletsStyle BCKGColor = new EVLAVAN_FicheOngletsStyle("EVLAVAN_FicheOnglets_SeparatorColor", InfosType.Color, "Couleur des séparations");
    public static EVLAVAN_FicheOngletsStyle SelectedColor = new EVLAVAN_FicheOngletsStyle("EVLAVAN_FicheOnglets_SelectedColor", InfosType.Color, "Couleur de la zone selectionnée");
    /// <summary>
    /// AddOnglet applies this key to the component's first Image, and applies SelectedColor and
    /// BCKGColor to each title's inner and outer separator images.
    /// </summary>
    public static EVLAVAN_FicheOngletsStyle Color = new EVLAVAN_FicheOngletsStyle("EVLAVAN_FicheOnglets_Color", InfosType.Color, "Couleur de la zone lorsqu'elle n'est pas séléctionnée");
    public static EVLAVAN_FicheOngletsStyle TextSelectedColor = new EVLAVAN_FicheOngletsStyle("EVLAVAN_FicheOnglets_TextSelectedColor", InfosType.Color, "Couleur du texte selectionné");
    public static EVLAVAN_FicheOngletsStyle TextColor = new EVLAVAN_FicheOngletsStyle("EVLAVAN_FicheOnglets_TextColor", InfosType.Color, "Couleur du texte lorsqu'il n'est pas séléctionné");



    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "EVLAVAN_FicheOnglets";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Main;
    }
    public EVLAVAN_FicheOngletsStyle(string name, InfosType type, string desc) : base(name, type, desc, null) { }
}
