/*
 * Ties breadcrumb data keys to the "EVLAVAN_IconBreadcrumb" class as Data entries of
 * MenuType.Breadcrumb. Only the overrides and a constructor are declared, no keys.
 */
using UnityEngine;

public class EVLAVAN_IconBreadcrumbData : InfosEnum
{
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Data;
    }

    public override string GetRefClassName()
    {
        return "EVLAVAN_IconBreadcrumb";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Breadcrumb;
    }

    public EVLAVAN_IconBreadcrumbData(string name, InfosType type, string desc)
       : base(name, type, desc)
    {
    }
}
