namespace Helios.Client.Isochrone
{
    /// <summary>
    /// Clés du menu des temps de trajet ; Ref nomme le style des bandes.
    /// </summary>
    public class IsoListMenuData : InfosEnum
    {
        public static IsoListMenuData Ref = new IsoListMenuData("IsoListMenu_ref", InfosType.String, "Style des bandes de distance");

        public override EnumerationType GetEnumType()
        {
            return EnumerationType.Data;
        }

        public override string GetRefClassName()
        {
            return "SimpleListMenu";
        }

        public override MenuType GetMenuType()
        {
            return MenuType.Main;
        }

        public IsoListMenuData(string name, InfosType type, string desc) : base(name, type, desc) { }
    }
}
