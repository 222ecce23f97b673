/*
 * Fills one grid item: background colour, bullet sprite under "puce", and label text and colour
 * under "text".
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EVLAVAN_FicheOngletsItem : MonoBehaviour
{
    public void SetInfos(Sprite puceImg, string nom, Color pBgColor, Color pTxtColor)
    {
        transform.GetComponent<Image>().color = pBgColor;
        transform.Find("puce").GetComponent<Image>().sprite = puceImg;
        var txt = transform.Find("text").GetComponent<TextMeshProUGUI>();
        txt.text = nom;
        txt.color = pTxtColor;
    }
}
