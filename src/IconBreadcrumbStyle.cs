/*
 * Adds an icon image and an icon colour to the breadcrumb style keys, and IconBreadcrumb.Init
 * reads both. Along with the inherited colours, they belong to the IconBreadcrumb reference class
 * in the Breadcrumb menu group.
 */
using UnityEngine;
using UnityEngine.UI;

using InfosEnum = ConfigDefinition.InfosEnum;

public class IconBreadcrumbStyle : SimpleBreadcrumbStyle
{
	public static IconBreadcrumbStyle Icon 			= new IconBreadcrumbStyle("IconBreadcrumb_icon",		    InfosEnum.InfosType.Image, "Icone affichée");
	public static IconBreadcrumbStyle IconColor 	= new IconBreadcrumbStyle("IconBreadcrumb_iconColor",		InfosEnum.InfosType.Color, "Couleur de l'icône");

  public override string GetRefClassName()
  {
  	return "IconBreadcrumb";
  }
	
  public override InfosEnum.MenuType GetMenuType() 
  { 
    return InfosEnum.MenuType.Breadcrumb; 
  }

	public IconBreadcrumbStyle(
		string name, 
		InfosEnum.InfosType type, 
		string desc) : base(name, type, desc) {}
}
