using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Une étape de l'itinéraire : la consigne, la durée et la distance de l'étape.
/// </summary>
public class StepBloc : MonoBehaviour
{
    public void Init(IsochroneInfos.Route.step pStep, Style pStyle)
    {
        transform.Find("Instruction").GetComponent<Text>().text = pStep.instruction;
        transform.Find("Duration").GetComponent<Text>().text = pStep.GetDuration();
        transform.Find("Distance").GetComponent<Text>().text = pStep.getDistance();
        if (pStyle != null && pStyle.InfoExist(DistMenuStyle.BlocColor))
        {
            GetComponent<Image>().color = pStyle.GetColor(DistMenuStyle.BlocColor);
        }
    }
}
