/*
 * Declares the style keys of the trail detail page as static instances over FicheBaseStyle. The
 * overrides tag them as Style entries of MenuType.Main for "EVLAVAN_FicheCircuit", the same class
 * that the page's data keys name.
 */
using UnityEngine;

/// <summary>
/// Style keys for the trail detail page, resolved against "EVLAVAN_FicheCircuit" as a main menu.
/// </summary>
public class EVLAVAN_FicheCircuitStyle : FicheBaseStyle
{
    /// <summary>
    /// Passes the triple straight to FicheBaseStyle.
    /// </summary>
    public EVLAVAN_FicheCircuitStyle(string name, InfosType type, string description) : base(name, type, description)
    {

    }

    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "EVLAVAN_FicheCircuit";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Main;
    }

    /// <summary>
    /// Typed String: DescriptionStyle and GridItemStyle, like the QRStyle keys, hold text naming a
    /// style rather than a colour or an image.
    /// </summary>
    public static EVLAVAN_FicheCircuitStyle DescriptionStyle = new EVLAVAN_FicheCircuitStyle("EVLAVAN_FicheCircuit_DescriptionStyle", InfosType.String, "Style du bloc description");
    /// <summary>
    /// The key string says Blocs while the field says GridItem; only the string identifies the key.
    /// </summary>
    public static EVLAVAN_FicheCircuitStyle GridItemStyle = new EVLAVAN_FicheCircuitStyle("EVLAVAN_FicheCircuit_BlocsStyle", InfosType.String, "Style des blocs Information");
    /// <summary>
    /// Notation and Notation_off are paired images; according to its description, the off version
    /// shows the unused part of the maximum rating.
    /// </summary>
    public static EVLAVAN_FicheCircuitStyle Notation = new EVLAVAN_FicheCircuitStyle("EVLAVAN_FicheCircuit_notation_icon", InfosType.Image, "Image utilisé pour la notation");
    public static EVLAVAN_FicheCircuitStyle Notation_off = new EVLAVAN_FicheCircuitStyle("EVLAVAN_FicheCircuit_notation_icon_off", InfosType.Image, "Image utilisé pour la notation (version 'éteinte' permettant de visualiser la notation maximale)");
    /// <summary>
    /// One icon key per information block: duration, distance, elevation, download and directions.
    /// </summary>
    public static EVLAVAN_FicheCircuitStyle DureeIcon = new EVLAVAN_FicheCircuitStyle("EVLAVAN_FicheCircuit_duree_icon", InfosType.Image, "Icône associée à l'information de durée");
    public static EVLAVAN_FicheCircuitStyle DistanceIcon = new EVLAVAN_FicheCircuitStyle("EVLAVAN_FicheCircuit_distance_icon", InfosType.Image, "Icône associée à l'information de distance");
    public static EVLAVAN_FicheCircuitStyle DeniveleIcon = new EVLAVAN_FicheCircuitStyle("EVLAVAN_FicheCircuit_denivele_icon", InfosType.Image, "Icône associée à l'information de dénivelé");
    /// <summary>
    /// Download icon for the QR codes, separate from the QRStyle popup styles.
    /// </summary>
    public static EVLAVAN_FicheCircuitStyle DownloadIcon = new EVLAVAN_FicheCircuitStyle("EVLAVAN_FicheCircuit_download_icon", InfosType.Image, "Icône de téléchargement des QRCodes");
    public static EVLAVAN_FicheCircuitStyle ItineraireIcon = new EVLAVAN_FicheCircuitStyle("EVLAVAN_FicheCircuit_itineraire_icon", InfosType.Image, "Icône associée à l'Itinéraire pour se rendre sur place");
    /// <summary>
    /// The three QRStyle keys use the "EVLAVAN_Fiche_" prefix rather than "EVLAVAN_FicheCircuit_", so
    /// they may be shared with other detail pages.
    /// </summary>
    public static EVLAVAN_FicheCircuitStyle QRStyle_pdf = new EVLAVAN_FicheCircuitStyle("EVLAVAN_Fiche_QRStyle_pdf", InfosType.String, "Style pour la popup QRCode avec le PDF");
    public static EVLAVAN_FicheCircuitStyle QRStyle_gpx = new EVLAVAN_FicheCircuitStyle("EVLAVAN_Fiche_QRStyle_gpx", InfosType.String, "Style pour la popup QRCode avec le GPX");
    /// <summary>
    /// QRStyle_geo serves the how-to-get-there popup rather than a file download.
    /// </summary>
    public static EVLAVAN_FicheCircuitStyle QRStyle_geo = new EVLAVAN_FicheCircuitStyle("EVLAVAN_Fiche_QRStyle_geo", InfosType.String, "Style pour la popup comment s'y rendre (GEOCode)");
}
