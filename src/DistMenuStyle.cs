/*
 * Style enumeration for DistMenu, tied to that class by name and listed as a module menu.
 */
using UnityEngine;

public class DistMenuStyle : InfosEnum
{
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return nameof(DistMenu);
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Module;
    }
    /// <summary>
    /// The only style key: a colour for the step blocks, going by its description.
    /// </summary>
    public static DistMenuStyle BlocColor = new DistMenuStyle("DistMenu_bloc_color", InfosType.Color, "Couleur de fond de l'étape");

    public DistMenuStyle(string name, InfosType type, string desc) : base(name, type, desc, null)
    {
    }
}
