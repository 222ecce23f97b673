/*
 * It declares no data entries, and its overrides mark it as the Data enumeration for QRPopup with
 * the Popup menu type.
 */
using UnityEngine;

public class QRPopupData : InfosEnum {  
    public override InfosEnum.EnumerationType GetEnumType() {
        return InfosEnum.EnumerationType.Data;
    }

    public override string GetRefClassName() {
        return "QRPopup";
    }

    public override InfosEnum.MenuType GetMenuType() {
        return InfosEnum.MenuType.Popup;
    }

    public QRPopupData(string name, InfosEnum.InfosType type, string desc)
        : base(name, type, desc) {
    }
}
