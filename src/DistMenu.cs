/*
 * A detail panel for a clicked map feature that shows its stored route for each available
 * transport mode. Init takes the feature's first coordinate, looks up the route in IsochroneInfos,
 * creates one "transport" block per mode that has a route and wires each block's button to
 * PrintSteps. It also sets up the address block that opens a QR popup. PrintSteps swaps the
 * visible track, moves the camera and rebuilds the step list. OnOpen and OnClose animate the panel
 * height and save and restore track visibility through IsochroneInfos. Init must run first, since
 * the other methods use the fields it sets.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DistMenu : MonoBehaviour, IMenu<DistMenuStyle, DistMenuData>
{
    public DataNode CurrentData { get; set; }
    public RectTransform RectTr { get; set; }
    public bool IsPopup => false;
    public bool IsSelected { get; set; }
    private Style currentStyle;
    /// <summary>
    /// Step blocks from the last PrintSteps call; they are destroyed before new ones are built.
    /// </summary>
    List<GameObject> routeStepsObj = new List<GameObject>();
    public float AnimTime = 0.2f;
    /// <summary>
    /// Raw feature coordinate; SetQRCompagnon treats it as Lambert93 when converting to latitude
    /// and longitude.
    /// </summary>
    private GPSCoords PointCoord;
    private Track Itineraire;
    private IsochroneInfos.Route route;
    private RectTransform Fiche;
    GameObject car;
    GameObject cycle;
    GameObject walk;
    GameObject QR;
    GameObject stepsGO;
    public void Init(DataNode pData, Transform pParent, Style pStyle)
    {
        RectTr = transform.GetComponent<RectTransform>();
        RectTr.SetParent(pParent, false);
        CurrentData = pData;
        currentStyle = pStyle;
        // Same RectTransform as RectTr, so the open and close animations resize the whole panel.
        Fiche = transform.GetComponent<RectTransform>();
        Transform CorpsFiche = Fiche.Find("Corps");
        stepsGO = transform.Find("Content/Steps").gameObject;
        //récupérer les coords du point clické
        var nodeItn = pData.Behaviour.WorldNode;
        if (nodeItn["type"] == "Point")
        {
            float x0 = nodeItn["coordinates"][0].AsFloat;
            float y0 = nodeItn["coordinates"][1].AsFloat;
            PointCoord = new GPSCoords(x0, y0);
        }
        else if (nodeItn["type"] == "LineString")
        {
            // For a line, the first vertex stands for the whole feature.
            float x0 = nodeItn["coordinates"][0][0].AsFloat;
            float y0 = nodeItn["coordinates"][0][1].AsFloat;
            PointCoord = new GPSCoords(x0, y0);
        }
        else
        {
            Debug.LogError("Can't handle this geometry for Itinéraire");
            // Returning here leaves the address block unset and no transport buttons created.
            return;
        }
        route = IsochroneInfos.GetRoute(PointCoord);
        if (route == null)
        {
            // With no route, car, cycle and walk stay null, so no buttons get listeners below, but
            // the address block is still set up.
            Debug.Log("failed loading ITIN " + PointCoord);
        }
        else
        {
            if (route.RouteExist(IsochroneInfos.TypeTransport.Car))
            {
                car = Instantiate(Resources.Load("transport"), CorpsFiche) as GameObject;
                car.GetComponent<Transport>().Init(route, IsochroneInfos.TypeTransport.Car, currentStyle);
            }
            if (route.RouteExist(IsochroneInfos.TypeTransport.Cycle))
            {
                cycle = Instantiate(Resources.Load("transport"), CorpsFiche) as GameObject;
                cycle.GetComponent<Transport>().Init(route, IsochroneInfos.TypeTransport.Cycle, currentStyle);
            }
            if (route.RouteExist(IsochroneInfos.TypeTransport.Walk))
            {
                walk = Instantiate(Resources.Load("transport"), CorpsFiche) as GameObject;
                walk.GetComponent<Transport>().Init(route, IsochroneInfos.TypeTransport.Walk, currentStyle);
            }
        }
        QR = CorpsFiche.Find("Adresse").gameObject;
        SetQRCompagnon(QR.transform);
        if (car != null)
        {
            car.GetComponentInChildren<Button>().onClick.AddListener(() =>
            {
                StartCoroutine(PrintSteps(IsochroneInfos.TypeTransport.Car));
            });
        }
        if (cycle != null)
        {
            cycle.GetComponentInChildren<Button>().onClick.AddListener(() =>
            {
                StartCoroutine(PrintSteps(IsochroneInfos.TypeTransport.Cycle));
            });
        }
        if (walk != null)
        {
            walk.GetComponentInChildren<Button>().onClick.AddListener(() =>
            {
                StartCoroutine(PrintSteps(IsochroneInfos.TypeTransport.Walk));
            });
        }
    }

    public IEnumerator PrintSteps(IsochroneInfos.TypeTransport type)
    {
        // Hides and hides the mode of the previous track, so only one mode's track is shown at a
        // time.
        if (Itineraire != null)
        {
            Itineraire.Hide();
            Itineraire.SetMode(Track.TrackMode.Invisible);
        }
        // route is non-null here, because the buttons that start this coroutine exist only when a
        // route was found.
        Itineraire = route.GetTrack(type, CurrentData);
        Itineraire.SetMode(Track.TrackMode.Visible);

        BaseApplication.GetInstance().CameraMgr.GoTo(Itineraire.GetCamPositionToViewObject(), true, CamMode.Basic);

        if (routeStepsObj.Count != 0)
        {
            for (int i = 0; i < routeStepsObj.Count; i++)
            {
                Destroy(routeStepsObj[i]);
            }
            routeStepsObj.Clear();
        }
        var steps = route.getSteps(type);

        for (int i = 0; i < steps.Count; i++)
        {
            GameObject instance = Instantiate(Resources.Load("StepBloc"), stepsGO.transform) as GameObject;
            instance.GetComponent<StepBloc>().Init(steps[i], currentStyle);
            routeStepsObj.Add(instance);
        }
        // Destroy takes effect at the end of the frame, so waiting one frame keeps the old step
        // blocks out of the layout rebuild.
        yield return null;
        LayoutRebuilder.ForceRebuildLayoutImmediate(RectTr);
        GetComponentInChildren<Scrollbar>().value = 0;
    }

    private void SetQRCompagnon(Transform QRBloc)
    {
        Button QRBlocButton = QRBloc.GetComponent<Button>();
        // This null check only decides whether the block is shown; the URL itself is built from
        // PointCoord.
        var coords = CurrentData.Behaviour.WorldNode["coordinates"];
        if (coords != null)
        {
            (double lon, double lat) = Conversion.Lambert93ToWGS84(PointCoord);
            string geo = "geo:";

            // Builds "geo:lat,lon" with six decimals; Replace turns a culture's comma decimal into
            // a dot, so 48,8566 becomes 48.856600.
            string URL = geo + string.Format("{0:0.000000}", lat).Replace(',', '.') + "," + string.Format("{0:0.000000}", lon).Replace(',', '.');

            string Adr = CurrentData.ContentNode[EVLAVAN_FicheServiceData.address.Value];
            TextMeshProUGUI TextInfo = QRBlocButton.transform.Find("Text").GetComponent<TextMeshProUGUI>();
            if (!string.IsNullOrEmpty(Adr))
            {
                TextInfo.text = Adr;
            }
            else
            {
                // With no address, only the label is hidden; the button still opens the QR popup.
                TextInfo.gameObject.SetActive(false);
            }
            QRBlocButton.onClick.AddListener(() =>
            {
                OpenQRCompagnon(URL, Adr);
            });
            QRBlocButton.transform.Find("Logo").GetComponent<Image>().sprite = currentStyle.GetSprite(EVLAVAN_FicheRandoStyle.ItineraireIcon);
        }
        else
        {
            QRBlocButton.gameObject.SetActive(false);
        }
    }
    private void OpenQRCompagnon(string URL, string adresse)
    {
        GameObject QRPopUp = Instantiate(Resources.Load("QRPopup")) as GameObject;
        QRPopUp.GetComponent<QRPopup>().SetQR(URL, adresse, "");
    }
    public IEnumerator OnClose()
    {
        // Unity cannot start coroutines on an inactive object, so the shrink runs only while the
        // panel is active in the hierarchy.
        if (gameObject.activeInHierarchy)
        {
            List<UIAnimation> animsList = new List<UIAnimation>();
            animsList.Add(new UIAnim_ChangeSize(AnimTime, Fiche, new Vector2(Fiche.sizeDelta.x, 0), InterpolationType.Lerp, 0));
            for (int i = 0; i < animsList.Count; i++)
            {
                StartCoroutine(animsList[i].DoAnimation());
            }
        }
        if (Itineraire != null)
        {
            route.HideTracks();
        }
        // Restores the track visibility saved in OnOpen.
        IsochroneInfos.LoadTrackStatus();
        // Deactivate only after the shrink has had its full duration.
        yield return new WaitForSeconds(AnimTime);
        Fiche.gameObject.SetActive(false);
    }
    public IEnumerator OnOpen()
    {
        Fiche.gameObject.SetActive(true);
        // The target height is the parent's current height.
        float outSize = transform.parent.GetComponent<RectTransform>().sizeDelta.y;

        List<UIAnimation> anims = new List<UIAnimation>();
        anims.Add(new UIAnim_ChangeSize(AnimTime, Fiche, new Vector2(Fiche.sizeDelta.x, outSize), InterpolationType.Lerp, 0));
        for (int i = 0; i < anims.Count; i++)
        {
            yield return StartCoroutine(anims[i].DoAnimation());
        }
        IsochroneInfos.SaveTrackStatus();
        if (Itineraire != null)
        {
            Itineraire.Show();
        }

        yield return null;
        // SetValueWithoutNotify moves the scrollbar without raising its onValueChanged listeners.
        GetComponentInParent<Scrollbar>().SetValueWithoutNotify(1);
    }
    public void Select(DataNode pNode)
    {
    }

    public void Deselect(DataNode pNode)
    {
    }


}
