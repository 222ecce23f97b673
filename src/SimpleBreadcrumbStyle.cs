/*
 * Declares four colour style keys for a breadcrumb entry, all read by SimpleBreadcrumb: background
 * colour, text colour, the button's selected tint and separator colour. They are Style entries of
 * the SimpleBreadcrumb reference class in the Breadcrumb menu group, and IconBreadcrumbStyle
 * inherits them.
 */
using UnityEngine;
using UnityEngine.UI;

using InfosEnum = ConfigDefinition.InfosEnum;

public class SimpleBreadcrumbStyle : InfosEnum
{
	/// <summary>
	/// Applied to the Button's selected state; the normal, highlighted and pressed tints are set to
	/// white.
	/// </summary>
	public static SimpleBreadcrumbStyle HighlightColor = new SimpleBreadcrumbStyle("SimpleBreadcrumb_highlight_color",	InfosEnum.InfosType.Color, "Couleur de surbrillance");
	public static SimpleBreadcrumbStyle BackgroundColor = new SimpleBreadcrumbStyle("SimpleBreadcrumb_background_color",InfosEnum.InfosType.Color, "Couleur de fond");
	public static SimpleBreadcrumbStyle TextColor = new SimpleBreadcrumbStyle("SimpleBreadcrumb_text_color",			InfosEnum.InfosType.Color, "Couleur du text");
	public static SimpleBreadcrumbStyle SeparatorColor = new SimpleBreadcrumbStyle("SimpleBreadcrumb_separator_color",	InfosEnum.InfosType.Color, "Couleur de séparation");
  
  public override EnumerationType GetEnumType()
  {
    return InfosEnum.EnumerationType.Style;
  }
  
  public override string GetRefClassName()
  {
  	return "SimpleBreadcrumb";
  }
  
  public override InfosEnum.MenuType GetMenuType() 
  { 
    return InfosEnum.MenuType.Breadcrumb; 
  }

	public SimpleBreadcrumbStyle(
		string name, 
		InfosEnum.InfosType type, 
		string desc) : base(name, type, desc) {}
}
