/// <summary>
/// Data key category tied by the literal name "TGVMenu" rather than a typeof lookup, filed as a
/// menu item, with no keys declared.
/// </summary>
public class EVLAVAN_TGVMenuData : InfosEnum
{
    public override InfosEnum.EnumerationType GetEnumType() { return InfosEnum.EnumerationType.Data; }
    public override string GetRefClassName() { return "TGVMenu"; }

    public override InfosEnum.MenuType GetMenuType() { return InfosEnum.MenuType.MenuItem; }

    public EVLAVAN_TGVMenuData(string name, InfosType type, string desc) : base(name, type, desc, null) { }
}
