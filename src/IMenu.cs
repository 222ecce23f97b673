using System.Collections;
using UnityEngine;

/// <summary>
/// Menu ou élément de menu construit pour un noeud. Covariant : tout IMenu&lt;XStyle, XData&gt; est
/// aussi un IMenu&lt;InfosEnum, InfosEnum&gt;, la forme sous laquelle les menus sont gardés.
/// TStyle et TData nomment les clés de style et de données qu'il lit.
/// </summary>
public interface IMenu<out TStyle, out TData> where TStyle : InfosEnum where TData : InfosEnum
{
    DataNode CurrentData { get; set; }
    RectTransform RectTr { get; set; }
    bool IsPopup { get; }
    bool IsSelected { get; set; }

    /// <summary>
    /// Construit le menu pour le noeud ; le parent et le style peuvent être null.
    /// </summary>
    void Init(DataNode pData, Transform pParent, Style pStyle);
    IEnumerator OnOpen();
    IEnumerator OnClose();
    void Select(DataNode pNode);
    void Deselect(DataNode pNode);
}
