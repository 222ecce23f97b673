using UnityEngine;

/// <summary>
/// Style keys for the breadcrumb bar as a whole, resolved against the "EVLAVAN_Arianne" class.
/// </summary>
public class EVLAVAN_ArianneStyle : InfosEnum
{
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "EVLAVAN_Arianne";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Breadcrumb;
    }

    public EVLAVAN_ArianneStyle(string name, InfosType type, string desc)
        : base(name, type, desc)
    {
    }

    /// <summary>
    /// Typed as EVLAVAN_IconBreadcrumbStyle and reusing the same key names as the fields there, so
    /// both classes point at the same separator values.
    /// </summary>
    public static EVLAVAN_IconBreadcrumbStyle SeparatorIcon = new EVLAVAN_IconBreadcrumbStyle("EVLAVAN_Arianne_SeparatorIcon",
        InfosEnum.InfosType.Image, "Icone du séparateur du fil d'Arianne.");

    public static EVLAVAN_IconBreadcrumbStyle SeparatorColor = new EVLAVAN_IconBreadcrumbStyle("EVLAVAN_Arianne_SeparatorColor",
        InfosEnum.InfosType.Color, "Couleur du séparateur du fil d'Arianne.");
}
