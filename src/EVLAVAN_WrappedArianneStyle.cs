/*
 * Declares the two keys each drop-down entry reads from its child node's breadcrumb style: the
 * button icon and its colour. Both are tagged as Style entries of MenuType.Breadcrumb for
 * "EVLAVAN_WrappedArianne".
 */
using UnityEngine;

public class EVLAVAN_WrappedArianneStyle : InfosEnum
{
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "EVLAVAN_WrappedArianne";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Breadcrumb;
    }

    public EVLAVAN_WrappedArianneStyle(string name, InfosType type, string desc)
    : base(name, type, desc)
    {
    }

    public static EVLAVAN_WrappedArianneStyle Icon = new EVLAVAN_WrappedArianneStyle("EVLAVAN_WrappedArianneStyle_Icon",
        InfosType.Image, "Icone du bouton dans le menu Arianne replié.");

    /// <summary>
    /// Applied as the entry's RawImage colour, while Icon goes to its Image sprite.
    /// </summary>
    public static EVLAVAN_WrappedArianneStyle Color = new EVLAVAN_WrappedArianneStyle("EVLAVAN_WrappedArianneStyle_Color",
        InfosType.Color, "Couleur des boutons dans le menu Arianne replié.");

}
