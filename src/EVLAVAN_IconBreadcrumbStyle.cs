/*
 * Declares the colour and image keys for a single breadcrumb entry, tagged as Style entries of
 * MenuType.Breadcrumb for "EVLAVAN_IconBreadcrumb". EVLAVAN_IconBreadcrumb.Init reads Icon,
 * IconColor, BackgroundColor, TextColor and the separator pair from them.
 */
using UnityEngine;

/// <summary>
/// Style keys for one breadcrumb entry; the two separator keys share names with EVLAVAN_ArianneStyle.
/// </summary>
public class EVLAVAN_IconBreadcrumbStyle : InfosEnum
{
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "EVLAVAN_IconBreadcrumb";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Breadcrumb;
    }

    /// <summary>
    /// Passes the triple unchanged to InfosEnum.
    /// </summary>
    public EVLAVAN_IconBreadcrumbStyle(string name, InfosType type, string desc)
        : base(name, type, desc)
    {
    }

    public static EVLAVAN_IconBreadcrumbStyle OutlineColor = new EVLAVAN_IconBreadcrumbStyle("EVLAVAN_IconBreadcrumb_OutlineColor", 
        InfosType.Color, "Couleur de l'outline du breadcrumb.");

    /// <summary>
    /// Applied to the RawImage child, which forms the entry's background.
    /// </summary>
    public static EVLAVAN_IconBreadcrumbStyle BackgroundColor = new EVLAVAN_IconBreadcrumbStyle("EVLAVAN_IconBreadcrumb_BackgroundColor",
        InfosType.Color, "Couleur du background du breadcrumb.");

    /// <summary>
    /// IconColor tints the sprite given by Icon below; both go to the entry's Icon image.
    /// </summary>
    public static EVLAVAN_IconBreadcrumbStyle IconColor = new EVLAVAN_IconBreadcrumbStyle("EVLAVAN_IconBreadcrumb_IconColor", 
        InfosType.Color, "Couleur de l'icone du breadcrumb.");

    public static EVLAVAN_IconBreadcrumbStyle TextColor = new EVLAVAN_IconBreadcrumbStyle("EVLAVAN_IconBreadcrumb_TextColor",
        InfosType.Color, "Couleur du texte du breadcrumb.");

    public static EVLAVAN_IconBreadcrumbStyle Icon = new EVLAVAN_IconBreadcrumbStyle("EVLAVAN_IconBreadcrumb_Icon",
        InfosType.Image, "Icone du breadcrumb.");

    /// <summary>
    /// Both EVLAVAN_Arianne.Init (through EVLAVAN_ArianneStyle) and EVLAVAN_IconBreadcrumb.Init
    /// look up this key string for separator sprites.
    /// </summary>
    public static EVLAVAN_IconBreadcrumbStyle SeparatorIcon = new EVLAVAN_IconBreadcrumbStyle("EVLAVAN_Arianne_SeparatorIcon", 
        InfosType.Image, "Icone du séparateur du fil d'Arianne.");
    
    public static EVLAVAN_IconBreadcrumbStyle SeparatorColor = new EVLAVAN_IconBreadcrumbStyle("EVLAVAN_Arianne_SeparatorColor",
        InfosType.Color, "Couleur du séparateur du fil d'Arianne.");


}
