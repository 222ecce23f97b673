/// <summary>
/// Bike type icons, keyed by the "type_velo" values Cyclo and VTT.
/// </summary>
public class EVLAVAN_BikeTypeStyle : InfosEnum
{
    public EVLAVAN_BikeTypeStyle(string name, InfosType type, string description) : base(name, type, description)
    {
    }

    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "BikeType";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Other;
    }

    //Permet d'associer une style à un élément spécifique qui cdelui ci. Exemple : le style du bloc description de l'onglet randonnée.
    public static BikeTypeStyle VTT = new BikeTypeStyle("BikeType_vtt", InfosType.Image, "Icone aller simple");
    public static BikeTypeStyle Cyclo = new BikeTypeStyle("BikeType_cyclo", InfosType.Image, "Icone aller-retour");
}
