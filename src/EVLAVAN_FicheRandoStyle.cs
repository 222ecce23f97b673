/// <summary>
/// Declares the style keys of the hike sheet as Style enumeration entries for the
/// "EVLAVAN_FicheRando" Main menu, built on FicheBaseStyle. String entries hold names of other
/// styles: one for the description block, one for the info grid cells, and three for the QR popups
/// showing the pdf, the gpx or the geo link. Image entries name sprites for the rating in its on
/// and off versions, the duration, distance and elevation icons, and the download and directions
/// icons. A sheet reads image entries with GetSprite and string entries with GetString, as the
/// circuit sheet does with its own style class.
/// </summary>
public class EVLAVAN_FicheRandoStyle : FicheBaseStyle
{
    public EVLAVAN_FicheRandoStyle(string name, InfosEnum.InfosType type, string description) : base(name, type, description)
    {
    }

    public override InfosEnum.EnumerationType GetEnumType()
    {
        return InfosEnum.EnumerationType.Style;
    }

    public override string GetRefClassName()
    {
        return "EVLAVAN_FicheRando";
    }

    public override InfosEnum.MenuType GetMenuType()
    {
        return InfosEnum.MenuType.Main;
    }

    //Permet d'associer une style à un élément spécifique qui cdelui ci. Exemple : le style du bloc description de l'onglet randonnée.
    public static EVLAVAN_FicheRandoStyle DescriptionStyle = new EVLAVAN_FicheRandoStyle("EVLAVAN_FicheRando_DescriptionStyle", InfosEnum.InfosType.String, "Style du bloc description");
    public static EVLAVAN_FicheRandoStyle GridItemStyle = new EVLAVAN_FicheRandoStyle("EVLAVAN_FicheRando_BlocsStyle", InfosEnum.InfosType.String, "Style des blocs Information");
    public static EVLAVAN_FicheRandoStyle Notation = new EVLAVAN_FicheRandoStyle("EVLAVAN_FicheRando_notation_icon", InfosEnum.InfosType.Image, "Image utilisé pour la notation");
    public static EVLAVAN_FicheRandoStyle Notation_off = new EVLAVAN_FicheRandoStyle("EVLAVAN_FicheRando_notation_icon_off", InfosEnum.InfosType.Image, "Image utilisé pour la notation (version 'éteinte' permettant de visualiser la notation maximale)");

    public static EVLAVAN_FicheRandoStyle DureeIcon = new EVLAVAN_FicheRandoStyle("EVLAVAN_FicheRando_duree_icon", InfosEnum.InfosType.Image, "Icône associée à l'information de durée");
    public static EVLAVAN_FicheRandoStyle DistanceIcon = new EVLAVAN_FicheRandoStyle("EVLAVAN_FicheRando_distance_icon", InfosEnum.InfosType.Image, "Icône associée à l'information de distance");
    public static EVLAVAN_FicheRandoStyle DeniveleIcon = new EVLAVAN_FicheRandoStyle("EVLAVAN_FicheRando_denivele_icon", InfosEnum.InfosType.Image, "Icône associée à l'information de dénivelé");

    public static EVLAVAN_FicheRandoStyle DownloadIcon = new EVLAVAN_FicheRandoStyle("EVLAVAN_FicheRando_download_icon", InfosEnum.InfosType.Image, "Icône de téléchargement des QRCodes");
    public static EVLAVAN_FicheRandoStyle ItineraireIcon = new EVLAVAN_FicheRandoStyle("EVLAVAN_FicheRando_itineraire_icon", InfosEnum.InfosType.Image, "Icône associée à l'Itinéraire pour se rendre sur place");

    public static EVLAVAN_FicheRandoStyle QRStyle_pdf = new EVLAVAN_FicheRandoStyle("EVLAVAN_Fiche_QRStyle_pdf", InfosEnum.InfosType.String, "Style pour la popup QRCode avec le PDF");
    public static EVLAVAN_FicheRandoStyle QRStyle_gpx = new EVLAVAN_FicheRandoStyle("EVLAVAN_Fiche_QRStyle_gpx", InfosEnum.InfosType.String, "Style pour la popup QRCode avec le GPX");
    public static EVLAVAN_FicheRandoStyle QRStyle_geo = new EVLAVAN_FicheRandoStyle("EVLAVAN_Fiche_QRStyle_geo", InfosEnum.InfosType.String, "Style pour la popup comment s'y rendre (GEOCode)");
}
