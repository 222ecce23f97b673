/*
 * Declares three image style keys, one per trip type: one-way, return and loop. They are Style
 * entries of the Journey reference class in the Other menu group.
 */
using UnityEngine;
using UnityEngine.UI;

using InfosEnum = ConfigDefinition.InfosEnum;

public class JourneyStyle : InfosEnum
{
  /// <summary>
  /// These three icons correspond to the values of FicheRandoData.TripType: aller_simple,
  /// aller_retour and boucle.
  /// </summary>
  public static JourneyStyle AllerSimple    = new JourneyStyle("Journey_aller_simple",      InfosEnum.InfosType.Image, "Icone aller simple");
  public static JourneyStyle AllerRetour    = new JourneyStyle("Journey_aller_retour",      InfosEnum.InfosType.Image, "Icone aller-retour");
  public static JourneyStyle Boucle         = new JourneyStyle("Journey_boucle",            InfosEnum.InfosType.Image, "Icone boucle");
  
  public JourneyStyle(
    string name, 
    InfosEnum.InfosType type, 
    string description) : base(name, type, description) {}
  

  public override InfosEnum.EnumerationType GetEnumType()
  {
    return InfosEnum.EnumerationType.Style;
  }

  public override string GetRefClassName()
  {
    return "Journey";
  }
  
  public override InfosEnum.MenuType GetMenuType() 
  { 
    return InfosEnum.MenuType.Other; 
  }
}
