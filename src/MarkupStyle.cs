/*
 * Declares the style keys for a waymarking icon, a colour and a background image. They are Style
 * entries of the Markup reference class in the Other menu group.
 */
using UnityEngine;
using UnityEngine.UI;

using InfosEnum = ConfigDefinition.InfosEnum;

public class MarkupStyle : InfosEnum
{
  /// <summary>
  /// This colour is a style value, separate from the colour keyword read through
  /// FicheRandoData.MarkupColor.
  /// </summary>
  public static MarkupStyle Balisage_Color   = new MarkupStyle("Markup_color_balisage",   InfosEnum.InfosType.Color, "Couleur du balisage");
  public static MarkupStyle Balisage_Type    = new MarkupStyle("Markup_type_balisage",    InfosEnum.InfosType.Image, "Image en fond de l'icone");
  
  public MarkupStyle(
    string name, 
    InfosEnum.InfosType type, 
    string description) : base(name, type, description) {}
  

  public override InfosEnum.EnumerationType GetEnumType()
  {
    return InfosEnum.EnumerationType.Style;
  }

  public override string GetRefClassName()
  {
    return "Markup";
  }
  
  public override InfosEnum.MenuType GetMenuType() 
  { 
    return InfosEnum.MenuType.Other; 
  }
}
