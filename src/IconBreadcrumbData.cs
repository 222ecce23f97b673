/*
 * Breadcrumb data keys under the IconBreadcrumb reference class; the Data kind and the Breadcrumb
 * menu group come from SimpleBreadcrumbData.
 */
using UnityEngine;
using UnityEngine.UI;

using Behaviour = ConfigDefinition.Behaviour;
using InfosEnum = ConfigDefinition.InfosEnum;

public class IconBreadcrumbData : SimpleBreadcrumbData
{
  public override string GetRefClassName()
  {
  	return "IconBreadcrumb";
  }

	public IconBreadcrumbData(
		string name, 
		InfosEnum.InfosType type, 
		string desc) : base(name, type, desc) {}
}
