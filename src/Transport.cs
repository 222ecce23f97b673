using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bloc d'un moyen de transport de l'itinéraire : son nom, la durée et la distance du trajet.
/// </summary>
public class Transport : MonoBehaviour
{
    public void Init(IsochroneInfos.Route pRoute, IsochroneInfos.TypeTransport pType, Style pStyle)
    {
        transform.Find("Name").GetComponent<Text>().text = LanguageManager.GetValue("Transport_" + pType);
        transform.Find("Duration").GetComponent<Text>().text = pRoute.GetDuration(pType);
        transform.Find("Distance").GetComponent<Text>().text = pRoute.getDistance(pType);
        if (pStyle != null && pStyle.InfoExist(DistMenuStyle.BlocColor))
        {
            GetComponent<Image>().color = pStyle.GetColor(DistMenuStyle.BlocColor);
        }
    }
}
