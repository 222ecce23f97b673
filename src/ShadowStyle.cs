/*
 * Declares the style entries the shadow script reads, two Boolean flags and two images, reported
 * as Style entries of the "Shadow" class in the Other menu.
 */
using Newtonsoft.Json;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


[Serializable]
public class ShadowStyle : InfosEnum {

  public static ShadowStyle shadow_enable = new ShadowStyle("Shadow_enable", InfosEnum.InfosType.Boolean, "Si vrai, active les ombres sur les scrolls");
  public static ShadowStyle shadow_image = new ShadowStyle("Shadow_image", InfosEnum.InfosType.Image, "Shadow bottom");
  public static ShadowStyle shadowTop_enable = new ShadowStyle("Shadow_Top_enable", InfosEnum.InfosType.Boolean, "Si vrai, active les ombres haute sur les scrolls");
  public static ShadowStyle shadowTop_image = new ShadowStyle("Sahdow_Top_image", InfosEnum.InfosType.Image, "Shadow top");

  public ShadowStyle(string name, InfosType type, string description) : base(name, type, description) {
  }

  public override EnumerationType GetEnumType() {
    return EnumerationType.Style;
  }

  public override string GetRefClassName() {
    // Same string ShadowScript passes to Style.GetStyle.
    return "Shadow";
  }

  public override MenuType GetMenuType() {
    return MenuType.Other;
  }
}
