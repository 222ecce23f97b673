/*
 * Wraps a progress Slider together with altitude and distance labels. TouchDown and TouchUp mark a
 * drag, during which getTouchValue returns the slider value. At other times it returns -1, which
 * SimulationModule reads as no drag. Awake finds the labels by scene-wide object names and hides
 * the slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderScript : MonoBehaviour
{

    private Slider slider;

    private Text altitudeLabel;
    private Text distanceLabel;

    private bool isSliding;

    void Awake()
    {
        slider = GetComponent<Slider>();
        altitudeLabel = GameObject.Find("Altitude").gameObject.GetComponent<Text>();
        distanceLabel = GameObject.Find("Distance").gameObject.GetComponent<Text>();
        hideSlider();

    }

    public void TouchDown()
    {
        isSliding = true;
    }

    public void TouchUp()
    {
        isSliding = false;
    }

    public float getTouchValue()
    {
        if (isSliding)
        {
            return slider.value;
        }
        return -1;
    }

    public void setValue(float newValue)
    {
        slider.value = newValue;
    }

    public void setAltitude(int altitude)
    {
        altitudeLabel.text = "" + altitude + "m";
    }

    public void setDistance(float distance)
    {
        // Shows one decimal, so 12.34 appears as "12.3 Km".
        distanceLabel.text = distance.ToString("0.0") + " Km";
    }

    public void showSlider()
    {
        gameObject.SetActive(true);
    }

    public void hideSlider()
    {
        gameObject.SetActive(false);
    }
}
