/*
 * Declares the QR popup's style entries: background, arrow, logo and logo-background images, a
 * close-button background, and title and explanation strings. Each one is a static instance
 * holding a key, a type and a description, tied to the QRPopup class.
 */
using UnityEngine;

public class QRPopupStyle : InfosEnum {  
    public static QRPopupStyle qr_back = new QRPopupStyle("EVLAVAN_Fiche_qr_back", InfosEnum.InfosType.Image, "Image de fond pour l'appli compagnon");
    public static QRPopupStyle qr_arrow = new QRPopupStyle("EVLAVAN_Fiche_qr_arrow", InfosEnum.InfosType.Image, "Flèche sur l'image pour l'appli compagnon");
    public static QRPopupStyle qr_logo = new QRPopupStyle("EVLAVAN_Fiche_qr_logo", InfosEnum.InfosType.Image, "logo sur lequel pointe la flèche");
    public static QRPopupStyle qr_logoBack = new QRPopupStyle("EVLAVAN_Fiche_qr_logoBackground", InfosEnum.InfosType.Image, "Fond du logo");

    public static QRPopupStyle CloseButtonBackground = new QRPopupStyle("Popup_CloseButtonBackground", InfosEnum.InfosType.Image, "Fond du bouton \"fermer\"");

    /// <summary>
    /// Title and Text hold keys into the language manager's translation table rather than the text
    /// itself.
    /// </summary>
    public static QRPopupStyle Title = new QRPopupStyle("QRTitle", InfosEnum.InfosType.String, "Titre de la fenêtre QRCode (clé dans le languageManager (traduction.csv))");
    public static QRPopupStyle Text = new QRPopupStyle("QRText", InfosEnum.InfosType.String, "Text d'explication du QRCode (clé dans le languageManager (traduction.csv))");


    public override InfosEnum.EnumerationType GetEnumType() {
        return InfosEnum.EnumerationType.Style;
    }

    public override string GetRefClassName() {
        return "QRPopup";
    }

    public override InfosEnum.MenuType GetMenuType() {
        // This reports Other, while QRPopupData reports Popup for the same class.
        return InfosEnum.MenuType.Other;
    }

    public QRPopupStyle(string name, InfosEnum.InfosType type, string desc)
        : base(name, type, desc) {
    }
}
