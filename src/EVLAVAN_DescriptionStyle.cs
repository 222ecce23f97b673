/*
 * Declares the style keys that EVLAVAN_DescriptionBloc reads, each static instance pairing a key
 * string with a value kind (colour or image) and a French label. The overrides file these keys as
 * a Style enumeration linked to EVLAVAN_DescriptionBloc under the Other menu type.
 */
using UnityEngine;

public class EVLAVAN_DescriptionStyle : InfosEnum
{
    public static EVLAVAN_DescriptionStyle plusColor = new EVLAVAN_DescriptionStyle("EVLAVAN_Fiche_plusColor", InfosType.Color, "Couleur du plus pour agrandir sur les textes longs");
    public static EVLAVAN_DescriptionStyle closeQuote = new EVLAVAN_DescriptionStyle("EVLAVAN_Fiche_closeQuote", InfosType.Image, "Image des guillemets terminant la description");
    public static EVLAVAN_DescriptionStyle openQuote = new EVLAVAN_DescriptionStyle("EVLAVAN_Fiche_openQuote", InfosType.Image, "Image des guillemets démarrant la description");
    public static EVLAVAN_DescriptionStyle QuoteColor = new EVLAVAN_DescriptionStyle("EVLAVAN_Fiche_QuoteColor", InfosType.Color, "Couleur des guillemets");
    /// <summary>
    /// SetDescription paints the bloc's Image with FicheBlocColor and the text with
    /// FicheTextBlocColor.
    /// </summary>
    public static EVLAVAN_DescriptionStyle FicheBlocColor = new EVLAVAN_DescriptionStyle("EVLAVAN_Fiche_bloc-color", InfosType.Color, "Couleur du texte dans les blocs");
    public static EVLAVAN_DescriptionStyle FicheTextBlocColor = new EVLAVAN_DescriptionStyle("EVLAVAN_Fiche_textBloc_color", InfosType.Color, "Couleur des blocs");


    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "EVLAVAN_DescriptionBloc";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Other;
    }
    public EVLAVAN_DescriptionStyle(string name, InfosType type, string desc) : base(name, type, desc, null) { }
}
