/*
 * Lists the data fields that a hiking route sheet reads from its data node, each with a field
 * name, a value type and a description. A key given a parent is a sub-field of a Node or array
 * key. These are title and color under balisage; text, value and max_value under difficulty; and
 * url, type and credits under medias. Every key reports itself as a Data entry of the FicheRando
 * reference class in the Main menu group.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using ConfigFile = ConfigDefinition.ConfigFile;

using InfosEnum = ConfigDefinition.InfosEnum;

public class FicheRandoData : InfosEnum
{
  /// <summary>
  /// A plain text field, read from the description entry at the top level.
  /// </summary>
  public static FicheRandoData DescriptionTrack = new FicheRandoData("description",       InfosEnum.InfosType.String, 		    "Description du parcours");
  
  /// <summary>
  /// A Node-typed key: its value is a nested node whose fields are MarkupTitle and MarkupColor
  /// below, which pass Markup as their parent.
  /// </summary>
  public static FicheRandoData Markup = new FicheRandoData("balisage", InfosEnum.InfosType.Node, "Noeud contenant les information de balisage");
  public static FicheRandoData MarkupTitle = new FicheRandoData("title", InfosEnum.InfosType.String, "Nom du balisage (ex : Jaune, Vert, Bleu n°5, Papillon)", Markup);
  /// <summary>
  /// The value is a keyword, not a colour value; MarkupStyle has its own colour and background
  /// image keys for the icon.
  /// </summary>
  public static FicheRandoData MarkupColor = new FicheRandoData("color", InfosEnum.InfosType.String, "Couleur de balisage. Il s'agit d'un mot clé qui permet de récupérer une icône ou de créé l'icone à la volée.", Markup);

  public static FicheRandoData Images = new FicheRandoData("images",                  InfosEnum.InfosType.ImageArray, "Urls des images");
  public static FicheRandoData Departure = new FicheRandoData("departure",            InfosEnum.InfosType.String, 		"Texte du bloc \"Lieu de départ\", descriptif d'accès au lieu de départ de la randonnée");
  public static FicheRandoData City = new FicheRandoData("city",                      InfosEnum.InfosType.String, 		"Commune de départ");
  public static FicheRandoData Topo = new FicheRandoData("ref_topoguide",             InfosEnum.InfosType.String, 		"Référence  des topoguides liés à la randonnée");

  public static FicheRandoData Labels = new FicheRandoData("labels",                  InfosEnum.InfosType.StringArray, "Liste des labels liés à la rando, chaque item de la liste est lié à un style qui permet d'afficher un texte et une icône pour chaque label");
  /// <summary>
  /// Stored as a plain string; the two handled values have matching icon keys in BikeTypeStyle, VTT
  /// and Cyclo.
  /// </summary>
  public static FicheRandoData BikeType = new FicheRandoData("type_velo",             InfosEnum.InfosType.String,      "Valeurs gérées : Cyclo | VTT. Affiche le type de trajet pour les parcours vélo");

  public static FicheRandoData Distance = new FicheRandoData("distance",              InfosEnum.InfosType.Float, 		  "Distance du parcours, en kilomètres");
  /// <summary>
  /// Elevation is a whole number of metres, while Distance is a float in kilometres, so a distance
  /// such as 12.5 keeps its fraction.
  /// </summary>
  public static FicheRandoData Elevation = new FicheRandoData("denivele",             InfosEnum.InfosType.Integer, 		  "Dénivelé de la randonnée, en mètres");
  public static FicheRandoData Duration = new FicheRandoData("duree",                 InfosEnum.InfosType.String, 		  "Durée de randonnée au format d'affichage. (ex : 2h30, 1jour, 30min, 6h)");
  /// <summary>
  /// Duration and DurationStr share a type and a description but read different field names, duree
  /// and durationStr.
  /// </summary>
  public static FicheRandoData DurationStr = new FicheRandoData("durationStr",        InfosEnum.InfosType.String, 		  "Durée de randonnée au format d'affichage. (ex : 2h30, 1jour, 30min, 6h)");
  /// <summary>
  /// The three trip values match the three JourneyStyle icons: aller_simple, aller_retour and
  /// boucle.
  /// </summary>
  public static FicheRandoData TripType = new FicheRandoData("type_trajet",           InfosEnum.InfosType.String, 		  "type du trajet : boucle | aller_simple | aller_retour");

  public static FicheRandoData Difficulty = new FicheRandoData("difficulty",          InfosEnum.InfosType.Node, 		  "Difficulté du parcours");
  public static FicheRandoData DifficultyTitle = new FicheRandoData("text",           InfosEnum.InfosType.String, 		  "Difficulté du parcours",
                                                                                      FicheRandoData.Difficulty);  
  /// <summary>
  /// An integer score inside the difficulty node. max_value gives the scale it is read against, for
  /// example 3 out of 5.
  /// </summary>
  public static FicheRandoData DifficultyValue = new FicheRandoData("value",          InfosEnum.InfosType.Integer, 		  "Valeur de difficulté",
                                                                                      FicheRandoData.Difficulty);  
  public static FicheRandoData DifficultyMaxValue = new FicheRandoData("max_value",   InfosEnum.InfosType.Integer,     "Valeur de difficulté maximale possible",
                                                                                      FicheRandoData.Difficulty);  
  
   /// <summary>
   /// An image array whose elements carry the url, type and credits sub-fields declared below with
   /// Medias as their parent.
   /// </summary>
   public static FicheRandoData Medias = new FicheRandoData("medias",                 InfosEnum.InfosType.ImageArray,   "Listes des médias liés au poi, seule la première image est affiché pour le moment");
   public static FicheRandoData Medias_URL = new FicheRandoData("url",                InfosEnum.InfosType.String,		    "url de du media",
                                                                                      FicheRandoData.Medias);  
   public static FicheRandoData Medias_Type = new FicheRandoData("type",              InfosEnum.InfosType.String,		    "type de media",
                                                                                      FicheRandoData.Medias);  
	public static FicheRandoData Medias_Credits = new FicheRandoData("credits",        InfosEnum.InfosType.String,		    "credits lié au média, à afficher",
                                                                                      FicheRandoData.Medias);  
  
  /// <summary>
  /// parent defaults to null, which makes a top-level key; sub-keys pass the Node or array key that
  /// contains them.
  /// </summary>
  public FicheRandoData(
    string 					name, 
    InfosEnum.InfosType 	type, 
    string 					desc, 
    FicheRandoData 			parent = null) : base(name, type, desc, parent) {}

  public override InfosEnum.EnumerationType GetEnumType()
  {
  	return InfosEnum.EnumerationType.Data;
  }
  
  public override string GetRefClassName()
  {
    return "FicheRando";
  }
  
  public override InfosEnum.MenuType GetMenuType() 
  { 
    return InfosEnum.MenuType.Main; 
  }
}
