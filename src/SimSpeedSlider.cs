/*
 * Fades a slider's graphics in and out and turns its input on or off along with them. Show and
 * Hide also toggle the fourth child as a touch mask. While the slider is interactable, a press
 * brightens it to full alpha and a release dims it to 0.3, each over half a second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SimSpeedSlider : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Slider slider;
    private Transform uiTouchMask;

    void Awake()
    {
        slider = GetComponent<Slider>();
        uiTouchMask = transform.GetChild(3);
    }

    public void Show(float val, float dur)
    {
        CrossFadeAlpha(val, dur);
        slider.interactable = true;
        uiTouchMask.gameObject.SetActive(true);
    }

    public void Hide(float dur)
    {
        CrossFadeAlpha(0f, dur);
        slider.interactable = false;
        uiTouchMask.gameObject.SetActive(false);
    }

    /// <summary>
    /// The first child's Image and the slider's target graphic fade together, and the false
    /// argument makes the fade follow Time.timeScale.
    /// </summary>
    public void CrossFadeAlpha(float val, float dur)
    {
        transform.GetChild(0).GetComponent<Image>().CrossFadeAlpha(val, dur, false);
        slider.targetGraphic.CrossFadeAlpha(val, dur, false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (slider.interactable)
        {
            CrossFadeAlpha(1f, 0.5f);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (slider.interactable)
        {
            CrossFadeAlpha(0.3f, 0.5f);
        }
    }
}
