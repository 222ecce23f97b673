using UnityEngine;

/// <summary>
/// Définitions des données de la liste de la gridSelector
/// </summary>

public class EVLAVAN_GridSelectorMenuListData : InfosEnum
{
    /// <summary>
    /// Constructeur
    /// </summary>
    public EVLAVAN_GridSelectorMenuListData(string name, InfosType type, string desc) : base(name, type, desc, null) { }

    /// <summary>
    /// Retourne l'enum d'instance data ou style
    /// </summary>
    /// <returns></returns>
    public override EnumerationType GetEnumType()
    {
        // Marks these entries as data definitions, the counterpart of the style enum.
        return EnumerationType.Data;
    }

    /// <summary>
    /// Retourne le nom de la classe
    /// </summary>
    /// <returns></returns>
    public override string GetRefClassName()
    {
        // Shares the class name with the style enum, so data and style both point to the same
        // menu.
        return "EVLAVAN_GridSelectorMenuList";
    }

    /// <summary>
    /// Retourne le type de menu
    /// </summary>
    /// <returns></returns>
    public override MenuType GetMenuType() 
    {
        return MenuType.MenuItem;
    }
}
