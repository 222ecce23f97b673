/*
 * Fills a panel from a text-to-sprite dictionary in the dictionary's order. Texts longer than 50
 * characters become description blocs under DescriptionZone, and shorter ones become bullet items
 * under GridZone with the given colours.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EVLAVAN_FicheOngletsGrid : MonoBehaviour
{
    private const string cEVLAVAN_FicheOngletsPrefab = "EVLAVAN_FicheOngletsItem";
    private const string cEVLAVAN_FicheDescription = "EVLAVAN_DescriptionBloc";
    Style currentStyle;

    public void SetInfos(Dictionary<string,Sprite> pInfos, Color pBgColor, Color pTxtColor)
    {
        Transform Desc = transform.Find("DescriptionZone");
        Transform Grid = transform.Find("GridZone");
        GameObject itemPrefab = Resources.Load(cEVLAVAN_FicheOngletsPrefab) as GameObject;
        foreach (KeyValuePair <string,Sprite> i in pInfos)
        {
            if(i.Key.Length > 50)
            {
                
                GameObject desc = Instantiate(Resources.Load(cEVLAVAN_FicheDescription) as GameObject);
                // Passing false keeps "<br/>" as written and hides the bloc's Box button; the
                // style name comes from the default style's DescriptionStyle entry.
                desc.GetComponent<EVLAVAN_DescriptionBloc>().SetDescription(i.Key, Style.GetStyle("default").GetString(EVLAVAN_FicheStyle.DescriptionStyle),false);
                
                desc.transform.SetParent(Desc);
         
                // Sized after parenting, at 960 by 100 units.
                desc.GetComponent<RectTransform>().sizeDelta = new Vector2(960, 100);
                              
            }
            else
            {
                GameObject item = Instantiate(itemPrefab);
                item.transform.SetParent(Grid);
                
                item.GetComponent<EVLAVAN_FicheOngletsItem>().SetInfos(i.Value, i.Key, pBgColor, pTxtColor);
            }
        }
    }


}
