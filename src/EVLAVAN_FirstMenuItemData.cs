using UnityEngine;

/// <summary>
/// Data entries for EVLAVAN_FirstMenuItem: the square colour and the colour used when it is the
/// current town.
/// </summary>
public class EVLAVAN_FirstMenuItemData : InfosEnum {
    public static EVLAVAN_FirstMenuItemData color = new EVLAVAN_FirstMenuItemData("color", InfosEnum.InfosType.Color, "Couleur du carré");
    public static EVLAVAN_FirstMenuItemData selected_color = new EVLAVAN_FirstMenuItemData("selectedColor", InfosEnum.InfosType.Color, "Couleur du carré quand il s'agit de la ville vous êtes ici");

    public override InfosEnum.EnumerationType GetEnumType() {
        return InfosEnum.EnumerationType.Data;
    }

    public override string GetRefClassName() {
        return "EVLAVAN_FirstMenuItem";
    }

    public override InfosEnum.MenuType GetMenuType() {
        return InfosEnum.MenuType.MenuItem;
    }

    public EVLAVAN_FirstMenuItemData(string name, InfosEnum.InfosType type, string desc)
        : base(name, type, desc) {
    }
}
