/*
 * Declares two entry sets. EVLAVAN_FicheStyle extends the service style entries with page colors,
 * text styles and back-button entries. Its overrides keep the Style type and Main menu but report
 * reference class name "EVLAVAN_FicheBase". Because it inherits, the service entries can also be
 * reached through it. EVLAVAN_FicheServiceData lists keys in a node's content JSON, each with its
 * value kind, and is marked Data under "EVLAVAN_Fiche". The rando page reads some of these
 * entries: colors in Init, back entries in SetHeader, and the description key in SetDescription.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/***********************************************
        Styles of EVLAVAN_FicheRando 

 ***********************************************/
public class EVLAVAN_FicheStyle : EVLAVAN_FicheServiceStyle {

    public override InfosEnum.EnumerationType GetEnumType() {
        return InfosEnum.EnumerationType.Style;
    }

    /// <summary>
    /// Only the reference class name differs from the base overrides; the enum type and the menu
    /// type stay the same.
    /// </summary>
    public override string GetRefClassName() {
        return "EVLAVAN_FicheBase";
    }

    public override InfosEnum.MenuType GetMenuType() {
        return InfosEnum.MenuType.Main;
    }

    /// <summary>
    /// Passes its arguments unchanged to the EVLAVAN_FicheServiceStyle constructor.
    /// </summary>
    public EVLAVAN_FicheStyle(string name, InfosType type, string desc) : base(name, type, desc) {
    }


    public static EVLAVAN_FicheStyle notation_icon = new EVLAVAN_FicheStyle("EVLAVAN_Fiche_notation_icon", InfosType.Image, "Image utilisée pour la notation (les étoiles des hôtels par défaut)");
    public static EVLAVAN_FicheStyle DescriptionStyle = new EVLAVAN_FicheStyle("EVLAVAN_Fiche_DescriptionStyle", InfosType.String, "Style du bloc description");
    public static EVLAVAN_FicheStyle QRStyle = new EVLAVAN_FicheStyle("EVLAVAN_Fiche_QRStyle", InfosType.String, "Style du bloc QR");
    /// <summary>
    /// Used in Init for the page background and passed, with FicheTextColor, to the difficulty
    /// bloc.
    /// </summary>
    public static EVLAVAN_FicheStyle FicheBackgroundColor = new EVLAVAN_FicheStyle("EVLAVAN_Fiche_background_color", InfosType.Color, "Couleur de fond");
    public static EVLAVAN_FicheStyle FicheTextColor = new EVLAVAN_FicheStyle("EVLAVAN_Fiche_text_color", InfosType.Color, "Couleur du texte");
    /// <summary>
    /// Applied in Init to each image named "Separator".
    /// </summary>
    public static EVLAVAN_FicheStyle SeparatorColor = new EVLAVAN_FicheStyle("EVLAVAN_Fiche_separator_color", InfosType.Color, "Couleur du texte");

    /// <summary>
    /// Both back entries are read in SetHeader, one for the back image sprite and one for its tint.
    /// </summary>
    public static EVLAVAN_FicheStyle BackSprite = new EVLAVAN_FicheStyle("EVLAVAN_Fiche_Back_Image", InfosType.Color, "Icône de retour");
    public static EVLAVAN_FicheStyle BackColor = new EVLAVAN_FicheStyle("EVLAVAN_Fiche_Back_color", InfosType.Color, "Couleur de l'icône de retour");
}

/***********************************************
        Datas of EVLAVAN_FicheService

***********************************************/
public class EVLAVAN_FicheServiceData : InfosEnum {
    /// <summary>
    /// Marks these entries as Data, unlike the Style entries above.
    /// </summary>
    public override EnumerationType GetEnumType() {
        return EnumerationType.Data;
    }

    public override string GetRefClassName() {
        return "EVLAVAN_Fiche";
    }

    public override MenuType GetMenuType() {
        return MenuType.Main;
    }

    /// <summary>
    /// The parent is optional. When it is given, the entry describes a field inside that parent
    /// entry, as Medias_url does for each item of Medias.
    /// </summary>
    public EVLAVAN_FicheServiceData(string name, InfosType type, string desc, EVLAVAN_FicheServiceData parent = null) : base(name, type, desc, parent) {
    }

    /// <summary>
    /// Key that SetDescription looks up in the node's content.
    /// </summary>
    public static EVLAVAN_FicheServiceData DescriptionCard = new EVLAVAN_FicheServiceData("description", InfosType.String, "Description du parcours", null);
    public static EVLAVAN_FicheServiceData Medias = new EVLAVAN_FicheServiceData("medias", InfosType.ImageArray, "Liste des medias", null);
    public static EVLAVAN_FicheServiceData Medias_url = new EVLAVAN_FicheServiceData("url", InfosType.String, "Urls des images", Medias);
    public static EVLAVAN_FicheServiceData Images = new EVLAVAN_FicheServiceData("images", InfosType.ImageArray, "Liste des medias", null);
    /// <summary>
    /// Same key as the "labels" string that SetLabels reads directly; each item is the name of a
    /// style.
    /// </summary>
    public static EVLAVAN_FicheServiceData Labels = new EVLAVAN_FicheServiceData("labels", InfosType.StringArray, "Liste des labels, chaque item de la liste est lié à un style qui permet d'afficher un texte et une icône", null);
    public static EVLAVAN_FicheServiceData TypeCard = new EVLAVAN_FicheServiceData("type", InfosType.String, "Type de service, affiché sous le nom et à gauche de la notation", null);
    public static EVLAVAN_FicheServiceData notation = new EVLAVAN_FicheServiceData("notation", InfosType.Integer, "Notation du service (les étoiles pour un hôtel par exemple)", null);
    public static EVLAVAN_FicheServiceData opening = new EVLAVAN_FicheServiceData("opening", InfosType.String, "Ouverture du service", null);
    public static EVLAVAN_FicheServiceData prices = new EVLAVAN_FicheServiceData("prices", InfosType.String, "Prix du service", null);
    public static EVLAVAN_FicheServiceData address = new EVLAVAN_FicheServiceData("address", InfosType.String, "Adresse du service", null);
    public static EVLAVAN_FicheServiceData mails = new EVLAVAN_FicheServiceData("mails", InfosType.String, "Mails de contact", null);
    public static EVLAVAN_FicheServiceData web = new EVLAVAN_FicheServiceData("web", InfosType.String, "Site web lié au service", null);
    public static EVLAVAN_FicheServiceData phone = new EVLAVAN_FicheServiceData("phone", InfosType.String, "Numéro(s) de téléphone lié au service", null);
    public static EVLAVAN_FicheServiceData languages = new EVLAVAN_FicheServiceData("languages", InfosType.StringArray, "Langues parlées", null);
    public static EVLAVAN_FicheServiceData payment = new EVLAVAN_FicheServiceData("payment", InfosType.StringArray, "Moyens de paiement", null);
    public static EVLAVAN_FicheServiceData equipments = new EVLAVAN_FicheServiceData("equipment", InfosType.StringArray, "Equipements", null);
    public static EVLAVAN_FicheServiceData services = new EVLAVAN_FicheServiceData("service", InfosType.StringArray, "Services", null);
    public static EVLAVAN_FicheServiceData other_infos = new EVLAVAN_FicheServiceData("other_infos", InfosType.String, "Autres infos, bloc fourre-tout", null);
}
