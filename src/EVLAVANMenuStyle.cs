/*
 * Declares the style keys of the main menu template as static instances. Each one pairs a key
 * string and a value kind (colour, image or integer) with a French description, all passed to the
 * InfosEnum base. The three overrides tag every instance as a Style entry of MenuType.Template
 * tied to the "EVLAVANMenu" class, so all keys here resolve against that menu. The fields fall
 * into home-page settings and inner-page settings, and every key string carries the "EVLAVANMenu_"
 * prefix.
 */
using UnityEngine;

// Thème du menu Principal
public class EVLAVANMenuStyle : InfosEnum
{
    /// <summary>
    /// Hands the key, its value kind and its description to InfosEnum unchanged; the body adds
    /// nothing.
    /// </summary>
    public EVLAVANMenuStyle(string name, InfosType type, string description) : base(name, type, description)
    {

    }

    /// <summary>
    /// Style, not Data: these keys describe how the menu looks rather than the content it shows.
    /// </summary>
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    /// <summary>
    /// Returned as a plain string literal, so renaming the menu class does not update it.
    /// </summary>
    public override string GetRefClassName()
    {
        return "EVLAVANMenu";
    }

    /// <summary>
    /// Template, unlike the Breadcrumb and Main types returned by the breadcrumb and detail-page
    /// key classes.
    /// </summary>
    public override MenuType GetMenuType()
    {
        return MenuType.Template;
    }

    // d'accueil
    public static EVLAVANMenuStyle HomeBackgroundColor = new EVLAVANMenuStyle("EVLAVANMenu_homBgColor", 
        InfosType.Color, "Couleur de fond de la page d'accueil");

    public static EVLAVANMenuStyle BackgroundColorOpaque = new EVLAVANMenuStyle("EVLAVANMenu_OpaqueBgColor",
    InfosType.Color, "Couleur de fond des menus ne pouvant être transparents");

    public static EVLAVANMenuStyle TextButtonsColor = new EVLAVANMenuStyle("EVLAVANMenu_ButtonsTxtColor",
        InfosType.Color, "Couleur de text des boutons accueil et retour");

    public static EVLAVANMenuStyle header = new EVLAVANMenuStyle("EVLAVANMenu_header", 
        InfosType.Image, "Image d'en tête présente sur tous les menus de navigation");

    /// <summary>
    /// Integer value, read as a height in pixels according to its description.
    /// </summary>
    public static EVLAVANMenuStyle headerHeight = new EVLAVANMenuStyle("EVLAVANMenu_headerHeight",
        InfosType.Integer, "Hauteur du header, en pixel");

    public static EVLAVANMenuStyle logo = new EVLAVANMenuStyle("EVLAVANMenu_logo",
        InfosType.Image, "Image affichée sur la page d'accueil");

    /// <summary>
    /// The description fixes the expected image size at 920 by 800.
    /// </summary>
    public static EVLAVANMenuStyle partenaire = new EVLAVANMenuStyle("EVLAVANMenu_partners",
        InfosType.Image, "Image affiché quand on clique sur Partenaire (920 * 800)");

    /// <summary>
    /// Key strings mix hyphens and underscores, as in partners-color and partners_fg-color. Each is
    /// an exact string, so changing one character gives a different key.
    /// </summary>
    public static EVLAVANMenuStyle partnersColor = new EVLAVANMenuStyle("EVLAVANMenu_partners-color",
        InfosType.Color, "Couleur du bouton partenaire");

    public static EVLAVANMenuStyle partners_fgColor = new EVLAVANMenuStyle("EVLAVANMenu_partners_fg-color",
        InfosType.Color, "Couleur du texte du bouton partenaire");

    public static EVLAVANMenuStyle startArrow= new EVLAVANMenuStyle("EVLAVANMenu_startArrow",
        InfosType.Image, "Flèche sur le bouton démarrer");

    public static EVLAVANMenuStyle startColor = new EVLAVANMenuStyle("EVLAVANMenu_start-color",
        InfosType.Color, "Couleur du bouton démarrer");

    public static EVLAVANMenuStyle toggleColor = new EVLAVANMenuStyle("EVLAVANMenu_toggleColor",
        InfosType.Color, "Couleur du switch été/hiver");

    public static EVLAVANMenuStyle officeToggleColor = new EVLAVANMenuStyle("EVLAVANMenu_OfficeColor",
        InfosType.Color, "Couleur du switch département/office");


    // pages intérieures
    public static EVLAVANMenuStyle home= new EVLAVANMenuStyle("EVLAVANMenu_home-icon",
        InfosType.Image, "Icone Accueil");

    public static EVLAVANMenuStyle homeColor = new EVLAVANMenuStyle("EVLAVANMenu_home-color",
        InfosType.Color, "Couleur icon accueil");

    public static EVLAVANMenuStyle back = new EVLAVANMenuStyle("EVLAVANMenu_back-icon",
        InfosType.Image, "Icone retour");

    public static EVLAVANMenuStyle backColor = new EVLAVANMenuStyle("EVLAVANMenu_back-color",
        InfosType.Color, "Couleur Icone retour");

    /// <summary>
    /// Winter counterpart of header, declared as a separate image key rather than a variant of the
    /// same one.
    /// </summary>
    public static EVLAVANMenuStyle header_winter = new EVLAVANMenuStyle("EVLAVANMenu_header_winter",
    InfosType.Image, "header utilisé en hiver");

    public static EVLAVANMenuStyle logo_winter = new EVLAVANMenuStyle("EVLAVANMenu_logo_winter",
    InfosType.Image, "Image d'accueil utilisée en hiver");

    /// <summary>
    /// Unlike partenaire, this image sits at the bottom of the menu and holds the partners in a
    /// single picture.
    /// </summary>
    public static EVLAVANMenuStyle vip = new EVLAVANMenuStyle("EVLAVANMenu_vip",
    InfosType.Image, "Image afficher en bas du menu, contenant les partenaires");

    public static EVLAVANMenuStyle navigationButtonBorderColor = new EVLAVANMenuStyle("EVLAVANMenu_navigationButtonBorderColor",
    InfosType.Color, "Couleur des bordures des boutons de navigations");

    public static EVLAVANMenuStyle navigationButtonBackgroundColor = new EVLAVANMenuStyle("EVLAVANMenu_navigationButtonBackgroundColor",
       InfosType.Color, "Couleur de fond du carré contenant les icones");

    public static EVLAVANMenuStyle navigationBackgroundColor = new EVLAVANMenuStyle("EVLAVANMenu_navigationBackgroundColor",
        InfosType.Color, "Couleur de fond du texte des boutons de navigation");

    /// <summary>
    /// Declared as an Image although the name says colour, and it shares its description with
    /// byEvlarel below; the two keys differ only by name.
    /// </summary>
    public static EVLAVANMenuStyle byEvlarelBCKGColor = new EVLAVANMenuStyle("EVLAVANMenu_byEvlarelColor",
        InfosType.Image, "Image du bas de l'accueil avec logo Evlarel en général (500px de large par 40px de haut)");

    public static EVLAVANMenuStyle byEvlarel = new EVLAVANMenuStyle("EVLAVANMenu_byEvlarel",
        InfosType.Image, "Image du bas de l'accueil avec logo Evlarel en général (500px de large par 40px de haut)");

    /// <summary>
    /// MainColor and SecondColor colour the first and second underline strokes, going by their
    /// descriptions.
    /// </summary>
    public static EVLAVANMenuStyle MainColor = new EVLAVANMenuStyle("EVLAVANMenu_MainColor",
        InfosType.Color, "Couleur du premier trait de soulignement");

    public static EVLAVANMenuStyle SecondColor = new EVLAVANMenuStyle("EVLAVANMenu_SecondColor",
    InfosType.Color, "Couleur du deuxieme trait de soulignement");

}
