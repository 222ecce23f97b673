/// <summary>
/// Style keys for trail markup, looked up through the "Markup" style.
/// </summary>
public class EVLAVAN_MarkupStyle : InfosEnum
{
    public EVLAVAN_MarkupStyle(string name, InfosType type, string description) : base(name, type, description)
    {
    }

    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "Markup";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Other;
    }

    //Permet d'associer une style à un élément spécifique qui cdelui ci. Exemple : le style du bloc description de l'onglet randonnée.
    public static MarkupStyle Balisage_Color = new MarkupStyle("Markup_color_balisage", InfosType.Color, "Couleur du balisage");
    public static MarkupStyle Balisage_Type = new MarkupStyle("Markup_type_balisage", InfosType.Image, "Image en fond de l'icone");
}
