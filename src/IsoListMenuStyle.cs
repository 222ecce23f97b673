/// <summary>
/// Clés de style des listes de trajets.
/// </summary>
public class IsoListMenuStyle : InfosEnum
{
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "SimpleListMenu";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Main;
    }

    public IsoListMenuStyle(string name, InfosType type, string desc) : base(name, type, desc) { }
}
