/*
 * Builds a menu item from a DataNode. Init stores the node, names the GameObject after it, parents
 * it without keeping world position, sets the label and tints the Icon child from the node's
 * colour entry. Select later retints that icon from the selected-colour entry, so Init must run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

public class EVLAVAN_FirstMenuItem : MonoBehaviour, IMenu<EVLAVAN_FirstMenuItemStyle, EVLAVAN_FirstMenuItemData>{

    public RectTransform RectTr { get; set; }
    public DataNode CurrentData { get; set; }

    public bool IsSelected { get; set; }
    public bool IsPopup { get { return false; } }

    public void Init(DataNode data, Transform parent, Style _style) {
        CurrentData = data;
        name = CurrentData.Name;
        RectTr = gameObject.GetComponent<RectTransform>();
        transform.SetParent(parent, false);


        // The colour is read as a string from ContentNode under the entry's Value key and
        // converted by Utils.Str2Color.
        transform.Find("Icon").GetComponent<Image>().color = Utils.Str2Color(CurrentData.ContentNode[EVLAVAN_FirstMenuItemData.color.Value]);
        transform.Find("Text").GetComponent<Text>().text = CurrentData.Name;
    }

    public System.Collections.IEnumerator OnClose() {
        yield break;
    }

    public System.Collections.IEnumerator OnOpen() {
        yield break;
    }

    public void Select(DataNode pNode) {
        transform.Find("Icon").GetComponent<Image>().color = Utils.Str2Color(CurrentData.ContentNode[EVLAVAN_FirstMenuItemData.selected_color.Value]);
    }

    public void Deselect(DataNode pNode) {
    }
}
