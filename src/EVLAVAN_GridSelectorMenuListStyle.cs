using UnityEngine;

/// <summary>
/// Définitions des styles de la liste de la gridSelector
/// </summary>

public class EVLAVAN_GridSelectorMenuListStyle : InfosEnum
{
    /// <summary>
    /// Style keys for the grid selector list. The string names are the lookup keys and the last
    /// argument is the display description.
    /// </summary>
    public static EVLAVAN_GridSelectorMenuListStyle    BackgroundColor             = new EVLAVAN_GridSelectorMenuListStyle("EVLAVAN_GridSelector_background_color"           , InfosType.Color, "Couleur de fond"                    );
    public static EVLAVAN_GridSelectorMenuListStyle    SeparatorColor              = new EVLAVAN_GridSelectorMenuListStyle("EVLAVAN_GridSelector_separator_color"            , InfosType.Color, "Couleur du separateur"              );

    /// <summary>
    /// Constructeur
    /// </summary>
	public EVLAVAN_GridSelectorMenuListStyle(string name, InfosType type, string desc) : base(name, type, desc, null) { }

    /// <summary>
    /// Retourne l'enum d'instance data ou style
    /// </summary>
    /// <returns></returns>
    public override EnumerationType GetEnumType()
    {
        // Marks these entries as style definitions, as opposed to data definitions.
        return EnumerationType.Style;
    }

    /// <summary>
    /// Retourne le nom de la classe
    /// </summary>
    /// <returns></returns>
    public override string GetRefClassName()
    {
        // Links these style entries to the EVLAVAN_GridSelectorMenuList class by its name.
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
