/// <summary>
/// Each label listed on a card names a style of this kind, which provides its text and icon.
/// </summary>
public class EVLAVAN_LabelStyle : InfosEnum
{
    public EVLAVAN_LabelStyle(string name, InfosType type, string description) : base(name, type, description)
    {
    }

    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "Label";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Other;
    }

    //Permet d'associer une style à un élément spécifique qui cdelui ci. Exemple : le style du bloc description de l'onglet randonnée.
    public static LabelStyle Icon = new LabelStyle("Label_icon", InfosType.Image, "Icon du label");
    public static LabelStyle Text = new LabelStyle("Label_text", InfosType.String, "Text du label");
}
