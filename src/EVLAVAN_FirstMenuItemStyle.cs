/*
 * Its three overrides mark it as the Style enumeration of menu-item type for
 * EVLAVAN_FirstMenuItem, and its constructor only forwards to InfosEnum.
 */
using UnityEngine;

/// <summary>
/// Style entries for EVLAVAN_FirstMenuItem; it declares none.
/// </summary>
public class EVLAVAN_FirstMenuItemStyle : InfosEnum {
    public override InfosEnum.EnumerationType GetEnumType() {
        return InfosEnum.EnumerationType.Style;
    }

    public override string GetRefClassName() {
        return "EVLAVAN_FirstMenuItem";
    }

    public override InfosEnum.MenuType GetMenuType() {
        return InfosEnum.MenuType.MenuItem;
    }

    public EVLAVAN_FirstMenuItemStyle(string name, InfosEnum.InfosType type, string desc)
        : base(name, type, desc) {
    }
}
