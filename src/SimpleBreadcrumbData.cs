/*
 * Data key class for breadcrumbs: it declares no keys of its own and marks its entries as Data of
 * the SimpleBreadcrumb reference class in the Breadcrumb menu group.
 */
using UnityEngine;
using UnityEngine.UI;

using InfosEnum = ConfigDefinition.InfosEnum;

public class SimpleBreadcrumbData : InfosEnum
{
  public override EnumerationType GetEnumType()
  {
    return EnumerationType.Data;
  }
    
  public override string GetRefClassName()
  {
  	return "SimpleBreadcrumb";
  }

  public override InfosEnum.MenuType GetMenuType() 
  { 
    return InfosEnum.MenuType.Breadcrumb; 
  }

	public SimpleBreadcrumbData(
		string name, 
		InfosEnum.InfosType type, 
		string desc) : base(name, type, desc) {}
}
