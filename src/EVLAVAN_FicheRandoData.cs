/// <summary>
/// Declares the keys a hike sheet reads from its content node as Data enumeration entries for the
/// "EVLAVAN_FicheRando" Main menu, each with a value type and a French description. The balisage
/// entries (title, color) and the difficulty entries (text, value, max_value) are declared with a
/// parent node and sit inside it, not at the top level. Distance is a Float in kilometres,
/// elevation an Integer in metres, and duration a display-ready string. Trip type takes boucle,
/// aller_simple or aller_retour. pdf is typed String, while gpx is typed Node.
/// </summary>
public class EVLAVAN_FicheRandoData : InfosEnum
{
    public EVLAVAN_FicheRandoData(string name, InfosType type, string desc, EVLAVAN_FicheRandoData parent = null) : base(name, type, desc, parent)
    {
    }

    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Data;
    }

    public override string GetRefClassName()
    {
        return "EVLAVAN_FicheRando";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Main;
    }


    public static EVLAVAN_FicheRandoData DescriptionTrack = new EVLAVAN_FicheRandoData("description", InfosType.String, "Description du parcours");

    public static EVLAVAN_FicheRandoData Markup = new EVLAVAN_FicheRandoData("balisage", InfosType.Node, "Noeud contenant les information de balisage");
    public static EVLAVAN_FicheRandoData MarkupTitle = new EVLAVAN_FicheRandoData("title", InfosType.String, "Nom du balisage (ex : Jaune, Vert, Bleu n°5, Papillon)", Markup);
    public static EVLAVAN_FicheRandoData MarkupColor = new EVLAVAN_FicheRandoData("color", InfosType.String, "Couleur de balisage. Il s'agit d'un mot clé qui permet de récupérer une icône ou de créé l'icone à la volée.", Markup);

    public static EVLAVAN_FicheRandoData Images = new EVLAVAN_FicheRandoData("images", InfosType.ImageArray, "Urls des images");

    public static EVLAVAN_FicheRandoData Departure = new EVLAVAN_FicheRandoData("departure", InfosType.String, "Texte du bloc \"Lieu de départ\", descriptif d'accès au lieu de départ de la randonnée");
    public static EVLAVAN_FicheRandoData City = new EVLAVAN_FicheRandoData("city", InfosType.String, "Commune de départ");
    public static EVLAVAN_FicheRandoData Topo = new EVLAVAN_FicheRandoData("ref_topoguide", InfosType.String, "Référence  des topoguides liés à la randonnée");

    public static EVLAVAN_FicheRandoData Labels = new EVLAVAN_FicheRandoData("labels", InfosType.StringArray, "Liste des labels liés à la rando, chaque item de la liste est lié à un style qui permet d'afficher un texte et une icône pour chaque label");
    public static EVLAVAN_FicheRandoData BikeType = new EVLAVAN_FicheRandoData("type_velo", InfosType.String, "Valeurs gérées : Cyclo | VTT. Affiche le type de trajet pour les parcours vélo");
    public static EVLAVAN_FicheRandoData Distance = new EVLAVAN_FicheRandoData("distance", InfosType.Float, "Distance du parcours, en kilomètres");
    public static EVLAVAN_FicheRandoData Elevation = new EVLAVAN_FicheRandoData("denivele", InfosType.Integer, "Dénivelé de la randonnée, en mètres");
    public static EVLAVAN_FicheRandoData Duration = new EVLAVAN_FicheRandoData("duree", InfosType.String, "Durée de randonnée au format d'affichage. (ex : 2h30, 1jour, 30min, 6h)");
    public static EVLAVAN_FicheRandoData TripType = new EVLAVAN_FicheRandoData("type_trajet", InfosType.String, "type du trajet : boucle | aller_simple | aller_retour");

    public static EVLAVAN_FicheRandoData Difficulty = new EVLAVAN_FicheRandoData("difficulty", InfosType.Node, "Difficulté du parcours");
    public static EVLAVAN_FicheRandoData DifficultyTitle = new EVLAVAN_FicheRandoData("text", InfosType.String, "Difficulté du parcours", Difficulty);
    public static EVLAVAN_FicheRandoData DifficultyValue = new EVLAVAN_FicheRandoData("value", InfosType.Integer, "Valeur de difficulté", Difficulty);
    public static EVLAVAN_FicheRandoData DifficultyMaxValue = new EVLAVAN_FicheRandoData("max_value", InfosType.Integer, "Valeur de difficulté maximale possible", Difficulty);

    public static EVLAVAN_FicheRandoData pdf = new EVLAVAN_FicheRandoData("pdf", InfosType.String, "pdf de la randonnée");
    public static EVLAVAN_FicheRandoData gpx = new EVLAVAN_FicheRandoData("gpx", InfosType.Node, "gpx de la randonnée");
}
