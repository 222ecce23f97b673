/*
 * Draws an elevation profile of a track in a chart and keeps the track's altitudes for lookup.
 * Setup must run first: it copies the curve material, builds a ShaderChart child under the
 * BackgroundSmartChart container, colours it from the "ProfilElevation" style and hides the panel.
 * SetProfile then starts a coroutine that samples terrain altitudes under the track, converts the
 * points to GPS coordinates and picks a rounded altitude window. The coroutine fills the chart
 * with normalized points and then renders its texture. GetAltitude reads the altitudes from the
 * last run, and the other methods set icons, labels and the panel's visibility.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Kalkin;

using UI = UnityEngine.UI;

public class ProfilElevationScript : MonoBehaviour
{
    private ShaderChart m_Chart;
    public Material m_CurveMaterial;

    public int m_Max_X_Divisions = 6;
    public int m_Max_Y_Divisions = 4;

    private UI.Image m_Image;
    public SliderScript sliderScript;
    public SimuButtonScript simuButtons;
    public UI.Button SpeedButton;

    private float[] mAltitudes;

    /// <summary>
    /// Clamps the index into the altitude array, so an index past either end returns the first or
    /// last sample. The array holds one value per track point from the latest SettingProfile run.
    /// </summary>
    public float GetAltitude(int pIndex)
    {
        pIndex = Mathf.Clamp(pIndex, 0, mAltitudes.Length - 1);
        return (mAltitudes[pIndex]);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void SetProfile(Vector3[] track)
    {
        // Fewer than two points give no segment to measure, so the profile and mAltitudes are left
        // as they are.
        if (track == null || track.Length < 2) return;

        // The coroutine runs on CoroutineObject's behaviour rather than this one, so it is not
        // tied to this panel's own active state, which Hide and Show toggle.
        CoroutineObject.GetInstance().StartCoroutine(SettingProfile(track));
    }

    IEnumerator SettingProfile(Vector3[] track)
    {
        // A local reference: a later SetProfile replaces mAltitudes, not the array of this run.
        float[] lAltitudes = mAltitudes = BaseApplication.GetInstance().WorldMng.GetTerrainAltitudeUnder(track);
        // Each yield spreads the sampling, conversion and chart work over separate frames.
        yield return null;

        GPSCoords[] lGPSCoord = BaseApplication.GetInstance().CoordSystem.WorldToGPS(track);
        yield return null;
        float lDist = 0.0f;
        float lMin = lAltitudes[0];
        float lMax = lAltitudes[0];
        // Sums the segment lengths between consecutive GPS positions, divided by 1000 for the "km"
        // axis, and finds the altitude extremes. It indexes lAltitudes with the GPS count, so both
        // arrays are taken as one entry per track point.
        for (int i = 1; i < lGPSCoord.Length; i++)
        {
            lDist += (Vector3.Distance(lGPSCoord[i - 1].ToVector3(), lGPSCoord[i].ToVector3()) / 1000.0f);

            if (lAltitudes[i] > lMax) lMax = lAltitudes[i];
            if (lAltitudes[i] < lMin) lMin = lAltitudes[i];
        }
        yield return null;

        // A margin of 20% of the altitude span is added on each side, with the bottom kept at or
        // above 0. The next steps snap both bounds to multiples of 50. For lMin 123 and lMax 387
        // the margin is 52.8, the bottom 70.2 becomes 50 and the top 439.8 becomes 400, giving a
        // window of 50..400.
        float lFactorMargin = (lMax - lMin) * 0.2f;
        float lMarginMin = Mathf.Max(0, (lMin - lFactorMargin));
        float lMarginMax = lMax + lFactorMargin;

        lMarginMin = Mathf.Max(0, Mathf.Floor(lMarginMin / 10.0f));
        lMarginMin = Mathf.Max(0, Mathf.Floor(lMarginMin / 5.0f)) * 5.0f;
        lMarginMin *= 10.0f;
        // Keeps the bottom no higher than the lowest point where that is possible, without going
        // under 0.
        if (lMarginMin > lMin) lMarginMin = Mathf.Max(0, lMarginMin - 50);

        lMarginMax = Mathf.Ceil(lMarginMax / 10.0f);
        // Flooring to a multiple of 50 can drop the top to at most 40 under lMax, so the single 50
        // step below always puts it back above the highest point.
        lMarginMax = (Mathf.Floor(lMarginMax / 5.0f) * 5.0f);
        lMarginMax *= 10.0f;
        if (lMarginMax < lMax) lMarginMax += 50;

        // Check si difference est nulle ou negative
        if ((lMarginMax - lMarginMin) <= 0)
        {
            // A flat track makes the rounded range zero, and its margin is zero too: the window is
            // then 50 below (not under 0) and 50 above, so the division below has a range.
            lMarginMin = Mathf.Max(0, (lMin - 50));
            lMarginMax = lMax + 50;
        }
        else if ((((lMarginMax - lMarginMin) / 2) % 10) != 0)
        {
            // When half the range is not a multiple of 10, one bound is moved by 50 so the grid
            // divisions land on round values. Raising the bottom is tried first, then shrinking the
            // top, then growing the top.
            if (lMarginMin + 50 < lMin)
            {
                // In the 50..400 example half the range is 175. Since 50 + 50 is under 123, the
                // bottom rises to 100, and the window becomes 100..400 with a half of 150.
                lMarginMin = lMarginMin + 50;
            }
            else if (lMarginMax - 50 > lMax)
            {
                lMarginMax = lMarginMax - 50;
            }
            else
            {
                lMarginMax = lMarginMax + 50;
            }
        }

        if (m_Chart)
        {
            // The container Image shows the chart through the chart's material. It is assigned
            // only when it differs, so repeated runs don't set it again.
            if (m_Image.material != m_Chart.m_Material)
                m_Image.material = m_Chart.m_Material;

            // Each point becomes x = distance covered so far over the total distance, from 0 to 1,
            // and y = the altitude's place in the window, 0 at lMarginMin and 1 at lMarginMax. In
            // the 100..400 window an altitude of 250 gives 0.5.
            m_Chart.m_Positions.Clear();
            float lDist2 = 0.0f;
            float lTotal = lMarginMax - lMarginMin;
            m_Chart.m_Positions.Add(new Vector2(0, (lAltitudes[0] - lMarginMin) / lTotal));
            for (int i = 1; i < lGPSCoord.Length; i++)
            {
                lDist2 += (Vector3.Distance(lGPSCoord[i - 1].ToVector3(), lGPSCoord[i].ToVector3()) / 1000.0f) / lDist;
                m_Chart.m_Positions.Add(new Vector2(lDist2, (lAltitudes[i] - lMarginMin) / lTotal));
            }
            // The axes get the real ranges, 0 to lDist km and the altitude window in metres, with
            // the division limits. The points themselves stay normalized.
            m_Chart.SetAmplitud(0, lDist, lMarginMin, lMarginMax, m_Max_X_Divisions, m_Max_Y_Divisions);
            m_Chart.DrawCaptions("km", "m");
        }
        yield return null;

        if (m_Chart)
        {
            // The texture is built one frame after the points are set, and the image is marked
            // dirty so the UI redraws it.
            m_Chart.CreateTexture();
            if (m_Image)
            {
                m_Image.SetAllDirty();
            }
        }
    }

    public void Setup()
    {
        SetStyles();

        // A copy is made so the style colours set below go onto this panel's own material instead
        // of the shared asset.
        m_CurveMaterial = new Material(m_CurveMaterial);
        Transform lContainerBackgroundCourbe = transform.Find("BackgroundSmartChart");
        GameObject go = new GameObject("ShaderChart");
        RectTransform rt = go.AddComponent<RectTransform>();
        rt.SetParent(lContainerBackgroundCourbe);

        // Anchors and pivot sit at the bottom-left corner. The chart's drawing area comes from
        // m_RenderingZone, the container's RectTransform.
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.zero;
        rt.pivot = Vector2.zero;
        rt.localScale = Vector3.one;

        m_Chart = go.AddComponent<ShaderChart>();
        m_Chart.m_Material = m_CurveMaterial;
        m_Chart.m_LineType = ShaderChart.LineType.Segments;
        m_Chart.m_UseTransparency = true;
        m_Chart.m_XRes = 4096;
        m_Chart.m_YRes = 4096;
        m_Chart.m_TextDeltaX = 0.1f;
        m_Chart.m_TextDeltaY = 0.045f;
        m_Chart.m_RotX = 0;
        m_Chart.m_RenderingZone = lContainerBackgroundCourbe.GetComponent<RectTransform>();

        // This is the Image that SettingProfile later gives the chart material and marks dirty.
        m_Image = lContainerBackgroundCourbe.GetComponent<UI.Image>();


        Style lStyle = Style.GetStyle("ProfilElevation");
        m_CurveMaterial.SetColor("_CurveColor", lStyle.GetColor(ProfilElevationStyle.mainColor));
        m_CurveMaterial.SetColor("_BottomColorA", lStyle.GetColor(ProfilElevationStyle.bottomColorA));
        m_CurveMaterial.SetColor("_BottomColorB", lStyle.GetColor(ProfilElevationStyle.bottomColorB));
        m_CurveMaterial.SetColor("_TopColor", lStyle.GetColor(ProfilElevationStyle.topColor));
        m_CurveMaterial.SetColor("_BackgroundColor", lStyle.GetColor(ProfilElevationStyle.bgColor));
        m_CurveMaterial.SetColor("_Line_Color", lStyle.GetColor(ProfilElevationStyle.gridColor));
        m_Chart.markersLabelsFontColor = lStyle.GetColor(ProfilElevationStyle.textColor);
        Rect lRect = m_Image.GetPixelAdjustedRect();
        // The shader gets the texel size and the pixel size of the image rect. An 800×200 rect
        // gives 1/800, 1/200, 800, 200.
        m_CurveMaterial.SetVector("_ImageTexelSize", new Vector4(1 / lRect.width, 1 / lRect.height, lRect.width, lRect.height));

        // The panel starts hidden until SimulationModule shows it for a track.
        Hide();
    }

    private void SetStyles()
    {
        Style lStyle = Style.GetStyle("ProfilElevation");
        UI.Image lSpeedButtonImage = null;
        // Two layouts are handled: the Speed object sits either directly under this panel or under
        // SimuMenu/Buttons.
        if (transform.transform.Find("Speed") != null)
        {
            lSpeedButtonImage = transform.transform.Find("Speed").GetComponent<UI.Image>();
        }
        else
        {
            lSpeedButtonImage = transform.transform.Find("SimuMenu/Buttons/Speed").GetComponent<UI.Image>();
        }
        lSpeedButtonImage.color = lStyle.GetColor(ProfilElevationStyle.bgColor);

        // One variable is reused for each icon image, and Reprendre and Demarrer both get the
        // demarrer sprite.
        lSpeedButtonImage = lSpeedButtonImage.transform.Find("SpeedButton/Image 1").GetComponent<UI.Image>();
        lSpeedButtonImage.sprite = lStyle.GetSprite(ProfilElevationStyle.speed);

        lSpeedButtonImage = transform.transform.Find("SimuMenu/Buttons/Pause/Image").GetComponent<UI.Image>();
        lSpeedButtonImage.sprite = lStyle.GetSprite(ProfilElevationStyle.pause);

        lSpeedButtonImage = transform.transform.Find("SimuMenu/Buttons/Reprendre/Image").GetComponent<UI.Image>();
        lSpeedButtonImage.sprite = lStyle.GetSprite(ProfilElevationStyle.demarrer);

        lSpeedButtonImage = transform.transform.Find("SimuMenu/Buttons/Arreter/Image 1").GetComponent<UI.Image>();
        lSpeedButtonImage.sprite = lStyle.GetSprite(ProfilElevationStyle.stop);

        lSpeedButtonImage = transform.transform.Find("SimuMenu/Buttons/Demarrer/Image 1").GetComponent<UI.Image>();
        lSpeedButtonImage.sprite = lStyle.GetSprite(ProfilElevationStyle.demarrer);
    }

    public void UpdateLanguage()
    {
        // Each button label is looked up by key in LanguageManager. SimulationModule calls this
        // whenever a track is set.
        Transform lSimuMenu = transform.Find("SimuMenu/Buttons");
        lSimuMenu.Find("Pause/Text").GetComponent<UI.Text>().text = LanguageManager.GetValue("Profil_Pause");
        lSimuMenu.Find("Reprendre/Text").GetComponent<UI.Text>().text = LanguageManager.GetValue("Profil_Restart");
        lSimuMenu.Find("Demarrer/Text").GetComponent<UI.Text>().text = LanguageManager.GetValue("Profil_Start");
        lSimuMenu.Find("Arreter/Text").GetComponent<UI.Text>().text = LanguageManager.GetValue("Profil_Stop");
    }
}
