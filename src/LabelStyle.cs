/*
 * Declares the style keys for a single route label, an icon and a text. They are Style entries of
 * the Label reference class in the Other menu group.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using InfosEnum = ConfigDefinition.InfosEnum;

public class LabelStyle : InfosEnum
{
  /// <summary>
  /// FicheRandoData.Labels describes each label as linked to a style that gives one text and one
  /// icon; these are those two keys.
  /// </summary>
  public static LabelStyle Icon = new LabelStyle("Label_icon", InfosEnum.InfosType.Image, "Icon du label");
  public static LabelStyle Text = new LabelStyle("Label_text", InfosEnum.InfosType.String, "Text du label");
  
  public LabelStyle(
    string name, 
    InfosEnum.InfosType type, 
    string description) : base(name, type, description) {}
  

  public override InfosEnum.EnumerationType GetEnumType()
  {
    return InfosEnum.EnumerationType.Style;
  }

  public override string GetRefClassName()
  {
    return "Label";
  }
  
  public override InfosEnum.MenuType GetMenuType() 
  { 
    return InfosEnum.MenuType.Other; 
  }
}
