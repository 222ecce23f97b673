/// <summary>
/// Lists the data keys a trail detail page reads from a node, each with its value kind and a French
/// description. The three overrides mark them as Data for the "EVLAVAN_FicheCircuit" main menu.
/// Keys are plain field names rather than prefixed strings. A key built with a parent Node key,
/// such as MarkupTitle under Markup, names a field inside that node.
/// </summary>
public class EVLAVAN_FicheCircuitData : InfosEnum
{
    /// <summary>
    /// parent defaults to null for top-level keys. The Node keys Markup and Difficulty are passed
    /// here to nest title, color, text, value and max_value.
    /// </summary>
    public EVLAVAN_FicheCircuitData(string name, InfosType type, string desc, EVLAVAN_FicheCircuitData parent = null)
        : base(name, type, desc, parent)
    {
    }

    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Data;
    }

    public override string GetRefClassName()
    {
        return "EVLAVAN_FicheCircuit";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Main;
    }

    // -- Données affichées en entête :

    public static EVLAVAN_FicheCircuitData DescriptionTrack = new EVLAVAN_FicheCircuitData("description", InfosType.String, "Description du parcours");

    /// <summary>
    /// Node holding MarkupTitle and MarkupColor, which are read relative to it.
    /// </summary>
    public static EVLAVAN_FicheCircuitData Markup = new EVLAVAN_FicheCircuitData("balisage", InfosType.Node, "Noeud contenant les information de balisage");
    public static EVLAVAN_FicheCircuitData MarkupTitle = new EVLAVAN_FicheCircuitData("title", InfosType.String, "Nom du balisage (ex : Jaune, Vert, Bleu n°5, Papillon)", Markup);
    /// <summary>
    /// A keyword, not a colour value: the description says it is used to pick or build an icon.
    /// </summary>
    public static EVLAVAN_FicheCircuitData MarkupColor = new EVLAVAN_FicheCircuitData("color", InfosType.String, "Couleur de balisage. Il s'agit d'un mot clé qui permet de récupérer une icône ou de créé l'icone à la volée.", Markup);

    /// <summary>
    /// ImageArray of URLs, so several pictures can be given under one key.
    /// </summary>
    public static EVLAVAN_FicheCircuitData Images = new EVLAVAN_FicheCircuitData("images", InfosType.ImageArray, "Urls des images");

    // -- Données affichées dans les blocks

    public static EVLAVAN_FicheCircuitData Departure = new EVLAVAN_FicheCircuitData("departure", InfosType.String, "Texte du bloc \"Lieu de départ\", descriptif d'accès au lieu de départ de la randonnée");
    public static EVLAVAN_FicheCircuitData City = new EVLAVAN_FicheCircuitData("city", InfosType.String, "Commune de départ");
    public static EVLAVAN_FicheCircuitData Topo = new EVLAVAN_FicheCircuitData("ref_topoguide", InfosType.String, "Référence  des topoguides liés à la randonnée");
    /// <summary>
    /// Each label string is matched to its own style for text and icon, per the description.
    /// </summary>
    public static EVLAVAN_FicheCircuitData Labels = new EVLAVAN_FicheCircuitData("labels", InfosType.StringArray, "Liste des labels liés à la rando, chaque item de la liste est lié à un style qui permet d'afficher un texte et une icône pour chaque label");
    public static EVLAVAN_FicheCircuitData BikeType = new EVLAVAN_FicheCircuitData("type_velo", InfosType.String, "Valeurs gérées : Cyclo | VTT. Affiche le type de trajet pour les parcours vélo");
    /// <summary>
    /// Distance is a Float in kilometres, while Elevation below is an Integer in metres.
    /// </summary>
    public static EVLAVAN_FicheCircuitData Distance = new EVLAVAN_FicheCircuitData("distance", InfosType.Float, "Distance du parcours, en kilomètres");
    public static EVLAVAN_FicheCircuitData Elevation = new EVLAVAN_FicheCircuitData("denivele", InfosType.Integer, "Dénivelé de la randonnée, en mètres");
    
    /// <summary>
    /// Duration is already display text such as 2h30, so it is typed String rather than a number.
    /// </summary>
    public static EVLAVAN_FicheCircuitData Duration = new EVLAVAN_FicheCircuitData("duree", InfosType.String, "Durée de randonnée au format d'affichage. (ex : 2h30, 1jour, 30min, 6h)");
    /// <summary>
    /// Expected values are boucle, aller_simple and aller_retour, as written in the description.
    /// </summary>
    public static EVLAVAN_FicheCircuitData TripType = new EVLAVAN_FicheCircuitData("type_trajet", InfosType.String, "type du trajet : boucle | aller_simple | aller_retour");

    /// <summary>
    /// Node whose children carry the difficulty label, its value and the highest possible value.
    /// </summary>
    public static EVLAVAN_FicheCircuitData Difficulty = new EVLAVAN_FicheCircuitData("difficulty", InfosType.Node, "Difficulté du parcours");
    public static EVLAVAN_FicheCircuitData DifficultyTitle = new EVLAVAN_FicheCircuitData("text", InfosType.String, "Difficulté du parcours", Difficulty);
    public static EVLAVAN_FicheCircuitData DifficultyValue = new EVLAVAN_FicheCircuitData("value", InfosType.Integer, "Valeur de difficulté", Difficulty);
    public static EVLAVAN_FicheCircuitData DifficultyMaxValue = new EVLAVAN_FicheCircuitData("max_value", InfosType.Integer, "Valeur de difficulté maximale possible", Difficulty);

    public static EVLAVAN_FicheCircuitData pdf = new EVLAVAN_FicheCircuitData("pdf", InfosType.String, "pdf de la randonnée");
    /// <summary>
    /// gpx is a Node, while pdf above is a plain String.
    /// </summary>
    public static EVLAVAN_FicheCircuitData gpx = new EVLAVAN_FicheCircuitData("gpx", InfosType.Node, "gpx de la randonnée");


}
