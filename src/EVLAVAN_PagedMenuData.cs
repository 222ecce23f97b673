/// <summary>
/// Data keys for the paged menu; none are declared yet, so the class only ties the data category to
/// EVLAVAN_PagedMenu.
/// </summary>
public class EVLAVAN_PagedMenuData : InfosEnum
{
    public override InfosEnum.EnumerationType GetEnumType() { return InfosEnum.EnumerationType.Data; }
    public override string GetRefClassName() { return typeof(EVLAVAN_PagedMenu).Name; }

    public override InfosEnum.MenuType GetMenuType() { return InfosEnum.MenuType.Main; }

    public EVLAVAN_PagedMenuData(string name, InfosType type, string desc) : base(name, type, desc, null) { }
}
