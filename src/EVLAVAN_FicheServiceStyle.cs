/*
 * Declares named style entries for a detail page, two colors and five icon images, each a static
 * instance holding a key, a value kind and a description. The overrides class them as Style
 * entries of the main menu under reference class name "EVLAVAN_FicheService".
 */
using UnityEngine;
using UnityEngine.UI;

/***********************************************
        Styles of EVLAVAN_FicheRando 

 ***********************************************/
public class EVLAVAN_FicheServiceStyle : InfosEnum {
    public override EnumerationType GetEnumType() {
        return EnumerationType.Style;
    }

    /// <summary>
    /// Reference class name that the derived EVLAVAN_FicheStyle replaces with its own.
    /// </summary>
    public override string GetRefClassName() {
        return "EVLAVAN_FicheService";
    }

    public override MenuType GetMenuType() {
        return MenuType.Main;
    }

    public EVLAVAN_FicheServiceStyle(string name, InfosType type, string desc) : base(name, type, desc) {
    }


    /// <summary>
    /// Read in EVLAVAN_FicheRando.Init from the node behaviour's main style rather than from the
    /// page style.
    /// </summary>
    public static EVLAVAN_FicheServiceStyle FicheBlocColor = new EVLAVAN_FicheServiceStyle("EVLAVAN_Fiche_bloc-color", InfosType.Color, "Couleur du texte dans les blocs");
    public static EVLAVAN_FicheServiceStyle FicheTextBlocColor = new EVLAVAN_FicheServiceStyle("EVLAVAN_Fiche_textBloc_color", InfosType.Color, "Couleur des blocs");

    public static EVLAVAN_FicheServiceStyle address = new EVLAVAN_FicheServiceStyle("EVLAVAN_Fiche_address", InfosType.Image, "Icone adresse");
    public static EVLAVAN_FicheServiceStyle mail = new EVLAVAN_FicheServiceStyle("EVLAVAN_Fiche_mail", InfosType.Image, "Icone mail");
    public static EVLAVAN_FicheServiceStyle web = new EVLAVAN_FicheServiceStyle("EVLAVAN_Fiche_web", InfosType.Image, "Icone web");
    public static EVLAVAN_FicheServiceStyle phone = new EVLAVAN_FicheServiceStyle("EVLAVAN_Fiche_phone", InfosType.Image, "Icone phone");

    /// <summary>
    /// The key has no EVLAVAN_ prefix, unlike the other entries.
    /// </summary>
    public static EVLAVAN_FicheServiceStyle icone = new EVLAVAN_FicheServiceStyle("Fiche_EquipementIcon", InfosType.Image, "Icone Lambda");
}
