/// <summary>
/// Registers DistMenu as a module menu in the data enumeration; it defines no data entries.
/// </summary>
public class DistMenuData : InfosEnum
{
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Data;
    }

    public override string GetRefClassName()
    {
        return nameof(DistMenu);
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Module;
    }

    public DistMenuData(string name, InfosType type, string desc) : base(name, type, desc, null)
    {
    }
}
