/*
 * The overrides report the Data enumeration kind, the menu-item type and the
 * EVLAVAN_GridSelectorMenuItem class name, and the constructor passes its three arguments to
 * InfosEnum unchanged.
 */
using UnityEngine;

/// <summary>
/// Data entries for EVLAVAN_GridSelectorMenuItem; it declares none.
/// </summary>
public class EVLAVAN_GridSelectorMenuItemData : InfosEnum
{
    public override string GetRefClassName()
    {
        return "EVLAVAN_GridSelectorMenuItem";
    }

    public override InfosEnum.EnumerationType GetEnumType()
    {
        return InfosEnum.EnumerationType.Data;
    }

    public override InfosEnum.MenuType GetMenuType()
    {
        return InfosEnum.MenuType.MenuItem;
    }

    public EVLAVAN_GridSelectorMenuItemData(string name, InfosEnum.InfosType type, string desc)
        : base(name, type, desc)
    {
    }
}
