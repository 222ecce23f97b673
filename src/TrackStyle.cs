/// <summary>
/// Clés du style d'une trace.
/// </summary>
public class TrackStyle : InfosEnum
{
    /// <summary>
    /// Nom du prefab du marcheur de la simulation ("Arrow3D" quand il manque).
    /// </summary>
    public static TrackStyle simulationObject = new TrackStyle("Track_simulationObject", InfosType.String, "Objet de la simulation");

    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "Track";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Other;
    }

    public TrackStyle(string name, InfosType type, string desc) : base(name, type, desc) { }
}
