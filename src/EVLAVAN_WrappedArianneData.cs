/*
 * Ties data keys to the "EVLAVAN_WrappedArianne" class as Data entries of MenuType.Breadcrumb. The
 * class declares no keys, only the overrides and a constructor.
 */
using UnityEngine;

public class EVLAVAN_WrappedArianneData : InfosEnum
{
    public override EnumerationType GetEnumType()
    {
        return EnumerationType.Data;
    }

    public override string GetRefClassName()
    {
        return "EVLAVAN_WrappedArianne";
    }

    public override MenuType GetMenuType()
    {
        return MenuType.Breadcrumb;
    }

    public EVLAVAN_WrappedArianneData(string name, InfosType type, string desc)
       : base(name, type, desc)
    {
    }
}
