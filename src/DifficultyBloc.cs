using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bloc de difficulté : un titre et une rangée d'étoiles, allumées jusqu'à la note puis éteintes jusqu'au maximum.
/// L'enfant "Stars" contient une étoile modèle, clonée pour chaque cran.
/// </summary>
public class DifficultyBloc : MonoBehaviour
{
    public void SetInfos(string pTitle, Sprite pStarOn, Sprite pStarOff, int pValue, Color pTextColor, Color pBackgroundColor, int pMaxValue)
    {
        Text lTitle = transform.Find("Title").GetComponent<Text>();
        lTitle.text = pTitle;
        lTitle.color = pTextColor;
        GetComponent<Image>().color = pBackgroundColor;

        Transform lStars = transform.Find("Stars");
        GameObject lModel = lStars.GetChild(0).gameObject;
        for (int i = 0; i < pMaxValue; i++)
        {
            GameObject lStar = i == 0 ? lModel : Instantiate(lModel);
            lStar.transform.SetParent(lStars, false);
            lStar.GetComponent<Image>().sprite = i < pValue ? pStarOn : pStarOff;
            lStar.name = i < pValue ? "On" : "Off";
        }
    }
}
