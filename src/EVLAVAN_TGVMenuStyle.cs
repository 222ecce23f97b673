/// <summary>
/// Style key category tied by the literal name "TGVMenu", filed as a main menu unlike its data
/// counterpart, with no keys declared.
/// </summary>
public class EVLAVAN_TGVMenuStyle : InfosEnum
{
    public override InfosEnum.EnumerationType GetEnumType() { return InfosEnum.EnumerationType.Style; }
    public override string GetRefClassName() { return "TGVMenu"; }

    public override InfosEnum.MenuType GetMenuType() { return InfosEnum.MenuType.Main; }

    public EVLAVAN_TGVMenuStyle(string name, InfosType type, string desc) : base(name, type, desc, null) { }
}
