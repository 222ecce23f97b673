/*
 * Declares two image style keys for the kind of bike route. The overrides register them as Style
 * entries of the BikeType reference class, in the Other menu group.
 */
using UnityEngine;
using UnityEngine.UI;

using InfosEnum = ConfigDefinition.InfosEnum;

public class BikeTypeStyle : InfosEnum
{
  /// <summary>
  /// Each key name carries the BikeType_ prefix, followed by the route kind it stands for.
  /// </summary>
  public static BikeTypeStyle VTT         = new BikeTypeStyle("BikeType_vtt",            InfosEnum.InfosType.Image, "Icone aller simple");
  public static BikeTypeStyle Cyclo       = new BikeTypeStyle("BikeType_cyclo",          InfosEnum.InfosType.Image, "Icone aller-retour");
  
  public BikeTypeStyle(
    string name, 
    InfosEnum.InfosType type, 
    string description) : base(name, type, description) {}
  

  public override InfosEnum.EnumerationType GetEnumType()
  {
    return InfosEnum.EnumerationType.Style;
  }

  public override string GetRefClassName()
  {
    return "BikeType";
  }
  
  public override InfosEnum.MenuType GetMenuType() 
  { 
    return InfosEnum.MenuType.Other; 
  }
}
