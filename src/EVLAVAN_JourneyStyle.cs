/// <summary>
/// Icons for the trip type; the circuit card reads them from the "BikeType" style.
/// </summary>
public class EVLAVAN_JourneyStyle : InfosEnum
{
    public EVLAVAN_JourneyStyle(string name, InfosType type, string description) : base(name, type, description)
    {
    }

    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "Journey";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Other;
    }

    //Permet d'associer une style à un élément spécifique qui cdelui ci. Exemple : le style du bloc description de l'onglet randonnée.
    public static JourneyStyle AllerSimple = new JourneyStyle("Journey_aller_simple", InfosType.Image, "Icone aller simple");
    public static JourneyStyle AllerRetour = new JourneyStyle("Journey_aller_retour", InfosType.Image, "Icone aller-retour");
    public static JourneyStyle Boucle = new JourneyStyle("Journey_boucle", InfosType.Image, "Icone boucle");
}
