/*
 * Ties breadcrumb data keys to the "EVLAVAN_Arianne" class as Data entries of MenuType.Breadcrumb.
 * The class declares no keys of its own, only the three overrides and a constructor.
 */
using UnityEngine;

public class EVLAVAN_ArianneData :  InfosEnum
{
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Data;
    }

    public override string GetRefClassName()
    {
        return "EVLAVAN_Arianne";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Breadcrumb;
    }

    public EVLAVAN_ArianneData(string name, InfosType type, string desc)
        : base(name, type, desc)
    {
    }
}
