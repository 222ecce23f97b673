/*
 * Runs a simulated trip along a selected track: a walker model moves over the track while the
 * camera follows it, and a slider and an elevation profile show progress. Setup must run first,
 * since it loads the profile panel prefab and takes the camera, coordinate system and speed label
 * that the other methods use. SetTrack builds TrackUtils from the track's points and fills the
 * profile, and the first Play then runs FirstPlay to create the walker and align the camera. Each
 * frame Update calls UpdateModule, which moves the walker through the shared animationFrac, by
 * time or by a slider drag, and refreshes the readouts. This goes on until the track's end or Stop
 * resets the run.
 */
using MapboxAugmentedManager;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UI = UnityEngine.UI;

using SimpleJSON;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Events;

public class SimulationModule : MonoBehaviour, IModule
{
    /// <summary>
    /// Set once FirstPlay has aligned the camera, and cleared by Stop. Play reads it as "resume",
    /// and UpdateModule reads it as "the slider may drive the walker".
    /// </summary>
    public bool isPlaying;
    public Transform walker;
    /// <summary>
    /// A bare transform created in Setup that the camera follows. It is moved to a look-ahead point
    /// on the track, or onto the walker when paused.
    /// </summary>
    private Transform walker_camera;

    private ICoordinatesSystem coordSystem;

    private UI.Text txt_speed;

    private CameraManager cam;
    private TrackUtils mTrackUse;

    public SliderScript sliderScript;
    public ProfilElevationScript mProfil;
    /// <summary>
    /// Progress along the track, from 0 at the start to 1 at the end. Movement, the slider and the
    /// distance and altitude readouts all share it.
    /// </summary>
    private float animationFrac;
    /// <summary>
    /// True while FirstPlay waits for camera alignment. UpdateModule does nothing during that time.
    /// </summary>
    private bool cameraMoving;

    /// <summary>
    /// Setup sets baseSpeed to 80 times the coordinate scale, so the product is in the same scaled
    /// units as TrackTotalLength. At factor 4 and scale 1 it is 320 units per second.
    /// </summary>
    private float speedInMeterPerSecond
    {
        get
        {
            return baseSpeed * speedFactor;
        }
    }
    private float speedFactor = 1;
    public float baseSpeed = 140;

    /// <summary>
    /// paused halts time-driven movement. firstPlay makes the next Play create the walker and align
    /// the camera.
    /// </summary>
    private bool paused = true;
    private bool firstPlay = true;

    DataNode mCurrentData;

    //save cam settings
    Vector3 savePos;
    /// <summary>
    /// The camera pose captured in FirstPlay. Stop returns the camera to it, and
    /// MoveWalker_Selection uses savePos as the follow position.
    /// </summary>
    Quaternion saveRot;

    Vector3 mSavePosition;

    //maths value for camera lerping
    float viewDistance;
    /// <summary>
    /// How far behind the walker the camera sits and how far ahead of it the camera looks.
    /// SetSpeedFactor sets both for each factor.
    /// </summary>
    float lookAtDistance;

    /// <summary>
    /// Acts only on the current track: it stops the run, marks the track Inactive and hides the
    /// panel and the module.
    /// </summary>
    public void UnsetTrack(DataNode pNode)
    {
        if (mCurrentData == pNode)
        {
            Stop();
            mCurrentData.MapObject.SetMode((int)ModuleMode.Inactive);
            Deactivate();
        }
    }

    public void SetTrack(DataNode data)
    {
        // Only Track objects flagged Simulable are accepted. Anything else leaves the current
        // track untouched.
        if (!(data.MapObject is Track) || !(data.MapObject as Track).Simulable)
        {
            return;
        }

        mCurrentData = data;

        // A new track resets progress and needs a fresh first play, so the walker is rebuilt and
        // the camera aligned again.
        firstPlay = true;
        paused = true;

        animationFrac = 0;

        mTrackUse = new TrackUtils((mCurrentData.MapObject as Track).Points);

        mProfil.SetProfile(mTrackUse.track);
        mProfil.Show();

        //activating track
        mCurrentData.MapObject.SetMode((int)ModuleMode.Passive);
        Activate();

        // Each new track starts at factor 1, which also resets the camera distances and smoothing.
        SetSpeedFactor(1.0f);

        UpdateLanguage();
    }

    public void Activate()
    {
        gameObject.SetActive(true);
        paused = true;
    }
    public void Deactivate()
    {
        mProfil.Hide();

        gameObject.SetActive(false);
    }

    public float GetCoveredDistanceInKilometers()
    {
        return GetCoveredDistanceInMeters() * 0.001f;
    }

    public float GetCoveredDistanceInMeters()
    {
        // TotalLength is in scaled world units, so dividing by the coordinate scale gives metres.
        // At frac 0.25, length 8000 and scale 2, that is 1000 m.
        return ((animationFrac * mTrackUse.TotalLength) / coordSystem.Scale);
    }

    public float GetTargetAltitudeInMeters()
    {
        // The current segment index picks the terrain altitude sampled for that track point, and
        // GetAltitude clamps it into the array.
        return mProfil.GetAltitude(mTrackUse.GetSeg(animationFrac));
    }

    public void SetProgression(float progression)
    {
        progression = Mathf.Min(Mathf.Max(progression, 0f), 1.0f);
        animationFrac = progression;
    }

    public void Play()
    {
        // Nothing happens until the camera reports that alignment has finished.
        if (!cam.alignmentCompleted)
        {
            return;
        }

        mCurrentData.MapObject.SetMode((int)ModuleMode.Active);

        // A run already in progress, that is a paused one, resumes here directly. The first run
        // instead waits in FirstPlay.
        if (isPlaying)
        {
            paused = false;
            sliderScript.showSlider();

            mProfil.simuButtons.simuPlaying();
            cam.SetCamMode(CamMode.FollowTarget, walker_camera);
            isPlaying = true;
        }

        if (firstPlay)
        {
            StartCoroutine(FirstPlay());
        }
    }

    /// <summary>
    /// Sets up the first run. cameraMoving stops UpdateModule, and the walker is created and placed
    /// at the current progress even though paused. The camera pose captured right after the
    /// alignment call is kept for Stop. Once alignment completes, the same resume steps as in Play
    /// run, and only then does isPlaying become true.
    /// </summary>
    IEnumerator FirstPlay()
    {
        cameraMoving = true;
        CreateWalker();
        // Reapplies the current factor so viewDistance and lookAtDistance are set before
        // MoveWalker first places the camera.
        SetSpeedFactor(speedFactor);
        MoveWalker(true);

        cam.AlignWithTrackBegining(walker_camera,false);
        savePos = cam.GetPos();
        saveRot = cam.GetRot();

        firstPlay = false;

        StatisticModule lStatMod;
        if (BaseApplication.GetModule<StatisticModule>(out lStatMod))
        {
            lStatMod.RegisterSimulation(mCurrentData.Url);
        }
        yield return null;
        while (!cam.alignmentCompleted) yield return null;
        paused = false;
        sliderScript.showSlider();

        mProfil.simuButtons.simuPlaying();
        cam.SetCamMode(CamMode.FollowTarget, walker_camera);
        isPlaying = true;
        cameraMoving = false;
    }

    public void Stop()
    {
        // Stop needs a walker and a run in progress. A stop during alignment is ignored.
        if (!walker || !isPlaying || !cam.alignmentCompleted)
        {
            return;
        }

        isPlaying = false;
        mCurrentData.MapObject.SetMode((int)ModuleMode.Passive);
        animationFrac = 0;

        // The walker and the camera target go back to the first track point.
        walker.position = mTrackUse.track[0];
        walker_camera.position = mTrackUse.track[0];
        paused = true;

        mProfil.simuButtons.simuStopped();
        mProfil.sliderScript.hideSlider();

        cam.GoTo(savePos, saveRot, false, CamMode.Basic);
        cam.RectView = cam.BaseRect;

        // firstPlay is set again so the next Play recreates the walker destroyed below.
        firstPlay = true;
        if (walker != null && walker.gameObject != null)
            Destroy(walker.gameObject);
    }

    public void Pause()
    {
        if (!cam.alignmentCompleted)
        {
            return;
        }

        paused = true;
        mProfil.simuButtons.simuPaused();
        // RotateAround gets a null target here. UpdateModule passes walker_camera once the slider
        // is idle.
        cam.SetCamMode(CamMode.RotateAround, null);
    }

    void Update()
    {
        UpdateModule();
    }

    public IEnumerator Setup(Style pStyle, List<DataNode> pNode = null)
    {
        // The panel is scaled by the screen width over 1920 pixels: 1 at 1920, 2 at 3840.
        float lTailleReel = Screen.width / 1920f;
        GameObject lPrefab = null;
        string lTemplate = ConfigurationManager.GetTemplate();

        // Both branches wire things up the same way. The other template loads "ProfilElevation"
        // and lays it out as a strip 260 high, starting 500 from the left, before scaling.
        if (lTemplate == "EVLAVAN")
        {
            lPrefab = GameObject.Instantiate(Resources.Load<GameObject>("DPT_ProfilElevation"));
            lPrefab.transform.SetParent(BaseApplication.GetInstance().MainCanvas.transform);
            lPrefab.GetComponent<RectTransform>().localScale = Vector3.one * lTailleReel;
            mProfil = lPrefab.GetComponent<ProfilElevationScript>();
            cam = BaseApplication.GetInstance().CameraMgr;
            txt_speed = mProfil.SpeedButton.GetComponentInChildren<UI.Text>();
            mProfil.Setup();
            sliderScript = mProfil.sliderScript;
            coordSystem = BaseApplication.GetInstance().CoordSystem;
            walker_camera = new GameObject("walker").transform;
            // baseSpeed is converted to scaled units here and replaces the inspector value.
            baseSpeed = 80f * coordSystem.Scale;
            animationFrac = 0 * coordSystem.Scale;
            mProfil.SpeedButton.onClick.AddListener(delegate { SpeedButtonClick(); });
            yield return null;
        }
        else
        {
            lPrefab = GameObject.Instantiate(Resources.Load<GameObject>("ProfilElevation"));
            lPrefab.transform.SetParent(BaseApplication.GetInstance().MainCanvas.transform);
            lPrefab.GetComponent<RectTransform>().offsetMin = new Vector2(500, 0);
            lPrefab.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            lPrefab.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 260);
            lPrefab.GetComponent<RectTransform>().localScale = Vector3.one * lTailleReel;
            mProfil = lPrefab.GetComponent<ProfilElevationScript>();
            cam = BaseApplication.GetInstance().CameraMgr;
            txt_speed = mProfil.SpeedButton.GetComponentInChildren<UI.Text>();
            mProfil.Setup();
            sliderScript = mProfil.sliderScript;
            coordSystem = BaseApplication.GetInstance().CoordSystem;
            walker_camera = new GameObject("walker").transform;
            baseSpeed = 80f * coordSystem.Scale;
            animationFrac = 0 * coordSystem.Scale;
            mProfil.SpeedButton.onClick.AddListener(delegate { SpeedButtonClick(); });
            yield return null;
        }
    }

    private void CreateWalker()
    {
        // The Resources path of the walker model is "Arrow3D" unless the track's main style names
        // a simulationObject.
        string lWalkerModel = "Arrow3D";
        if (mCurrentData != null)
        {
            if (mCurrentData.Behaviour.MainStyle != null &&
                mCurrentData.Behaviour.MainStyle.InfoExistAndNotNullOrEmpty(TrackStyle.simulationObject))
            {
                lWalkerModel = mCurrentData.Behaviour.MainStyle.GetString(TrackStyle.simulationObject);
            }
        }
        walker = GameObject.Instantiate(Resources.Load<GameObject>(lWalkerModel)).transform;
        walker.localScale = Vector3.one * 1f;
        walker.SetParent(transform);
        walker.SetAsFirstSibling();
    }

    public void SpeedButtonClick()
    {
        if (txt_speed == null)
        {
            Debug.LogError("txtSpeed n'est pas initialisé!");
        }
        // Doubling runs 1, 2, 4, 8, 16 and then 32, which SetSpeedFactor wraps back to 1.
        SetSpeedFactor(speedFactor * 2);
    }

    public bool SetMode(int pMode)
    {
        // Only Inactive and Passive are acted on. Other modes do nothing, and every call returns
        // true.
        switch ((ModuleMode)pMode)
        {
            case ModuleMode.Inactive:
                {
                    Activate();
                    break;
                }
            case ModuleMode.Passive:
                {
                    Deactivate();
                    break;
                }
        }
        return true;
    }

    public void UpdateModule()
    {
        if (mCurrentData == null || cameraMoving) return;

        // The profile panel is visible only while the menu's current URL is this track's URL.
        mProfil.gameObject.SetActive(BaseApplication.GetInstance().MenuMgr.CurrentUrl == mCurrentData.Url);

        // getTouchValue gives the slider value while the slider is dragged, and -1 otherwise.
        float value = sliderScript.getTouchValue();

        //slider move the position of the object & camera
        if (isPlaying && cam.alignmentCompleted && walker != null)
        {
            // A drag sets progress straight from the slider and keeps the camera following.
            if (value >= 0)
            {
                animationFrac = value;
                cam.SetCamMode(CamMode.FollowTarget, walker_camera);
            }
            else if (paused && !firstPlay && cam.alignmentCompleted)
            {
                // With the slider idle while paused after the first play, the camera orbits the
                // walker target.
                cam.SetCamMode(CamMode.RotateAround, walker_camera);
            }
        }

        //normal case
        if (walker != null)
        {
            // Without a drag the walker advances by time, or holds while paused. During a drag it
            // is placed at the slider's progress.
            if (value < 0)
            {
                MoveWalker();
            }
            else
            {
                MoveWalker_Selection();
            }
        }

        sliderScript.setAltitude((int)GetTargetAltitudeInMeters());
        sliderScript.setDistance(GetCoveredDistanceInKilometers());
        // Writing progress back keeps the slider in step with the walker when it is not being
        // dragged.
        sliderScript.setValue(animationFrac);

        UpdateWalkerScale();
    }

    void SetSpeedFactor(float speed)
    {
        speedFactor = speed;

        // Factors above 16 wrap back to 1.
        if (speedFactor > 16) speedFactor = 1;

        txt_speed.text = "x " + speedFactor;
        cam.SetFollowSpeed(((int)speedFactor));

        float lScale = BaseApplication.GetInstance().CoordSystem.Scale;

        // lookAtDistance defaults to 10 scaled units. A factor with no settings, such as 3, keeps
        // the previous viewDistance and smoothFactor.
        lookAtDistance = 10 * lScale;

        switch ((int)speedFactor)
        {
            case (1):
                viewDistance = 300 * lScale;
                lookAtDistance = 15 * lScale;
                cam.smoothFactor = 0.5f;

                break;

            case (2):
                viewDistance = 400 * lScale;
                lookAtDistance = 20 * lScale;
                cam.smoothFactor = 0.55f;
                break;

            case (3):
                break;

            case (4):
                viewDistance = 500.0f * lScale;
                lookAtDistance = 30.0f * lScale;
                cam.smoothFactor = 0.6f;
                break;

            case (8):
                viewDistance = 800f * lScale;
                lookAtDistance = 60f * lScale;
                cam.smoothFactor = 0.75f;
                break;

            case (16):
                viewDistance = 1400f * lScale;
                lookAtDistance = 120f * lScale;
                cam.smoothFactor = 1.1f;
                break;
        }
    }

    private void SetWalkerSpeed()
    {
        if (walker.GetComponentInChildren<Animator>() != null)
        {
            walker.GetComponentInChildren<Animator>().speed = (int)speedFactor;
        }
    }

    /// <summary>
    /// Moves the walker by elapsed time. With force it places the walker even while paused, as
    /// FirstPlay does. The camera target walker_camera sits at a point 240 frame-steps ahead, which
    /// sets the heading the camera uses.
    /// </summary>
    private void MoveWalker(bool force = false)
    {
        if (walker == null) return;

        Vector3 lDirection = Vector3.zero;
        if (!paused || force)
        {
            //update walker
            walker.position = mTrackUse.GetPosOnTrack(animationFrac, out lDirection);
            Quaternion walkerRot = walker.rotation;
            walker.LookAt(walker.position + lDirection);
            walker.rotation = Quaternion.Lerp(walkerRot, walker.rotation, 0.3f);

            // The look-ahead is 240 times this frame's step. With speed 160, length 10000 and
            // smoothDeltaTime 1/60, a step is about 0.00027 and the look-ahead about 0.064 of the
            // track.
            float lNewFrac = animationFrac +  (speedInMeterPerSecond * 240 * (1f / (mTrackUse.TotalLength))) * Time.smoothDeltaTime;

            //update camera

            walker_camera.position = mTrackUse.GetPosOnTrack(lNewFrac, out lDirection);

            // mSavePosition is the zero vector until the first moving frame, and then it is seeded
            // with the walker position.
            if (mSavePosition == Vector3.zero)
            {
                mSavePosition = walker.position;
            }

            Vector3 walkerDir = (walker_camera.position - walker.position);
            // The camera sits viewDistance behind the walker along the look-ahead direction. It is
            // raised by tan 32° times that distance, about 187.5 for a viewDistance of 300.
            Vector3 camPos = walker.position - (walkerDir.normalized * viewDistance);
            float camHeight = Mathf.Tan(32f * Mathf.Deg2Rad) * viewDistance;
            camPos.y = camPos.y + camHeight;

            cam.follow_LookPosition = walker.position + (walkerDir.normalized * lookAtDistance); ;
            cam.follow_Position = camPos;

            // Progress grows by speed over track length times frame time. At 160 units/s on a
            // 10000-unit track that is 0.016 per second, so the whole track takes 62.5 s.
            animationFrac += (speedInMeterPerSecond * (1f / (mTrackUse.TotalLength))) * Time.smoothDeltaTime;
            mSavePosition = walker_camera.position;
        }
        else
        {
            // While paused, the walker stays at the current progress and the camera target sits on
            // it.
            walker.position = mTrackUse.GetPosOnTrack(animationFrac, out lDirection);
            walker_camera.position = walker.position;
            cam.follow_LookPosition = walker.position;
        }

        // The run stops once progress passes 1 by more than two frame-steps. A forced placement
        // never stops it.
        if (animationFrac > 1f + ((speedInMeterPerSecond * (1f / (mTrackUse.TotalLength))) * Time.smoothDeltaTime * 2) && !force)
        {
            Stop();
        }
    }

    /// <summary>
    /// Runs while the slider is dragged, so progress comes from the slider and is not advanced
    /// here. The walker turns more slowly, with a 0.1 lerp. The look position follows the walker,
    /// while the camera position is held at savePos and smoothFactor is set to 1.
    /// </summary>
    private void MoveWalker_Selection()
    {
        Vector3 lDirection = Vector3.zero;
        if (!paused)
        {
            //update walker
            walker.position = mTrackUse.GetPosOnTrack(animationFrac, out lDirection);
            Quaternion walkerRot = walker.rotation;
            walker.LookAt(walker.position + lDirection);
            walker.rotation = Quaternion.Lerp(walkerRot, walker.rotation, 0.1f);

            float lNewFrac = animationFrac +  (speedInMeterPerSecond * 240 * (1f / (mTrackUse.TotalLength))) * Time.smoothDeltaTime;

            //update camera

            walker_camera.position = mTrackUse.GetPosOnTrack(lNewFrac, out lDirection);

            if (mSavePosition == Vector3.zero)
            {
                mSavePosition = walker.position;
            }

            Vector3 walkerDir = (walker_camera.position - walker.position);
            Vector3 camPos = walker.position - (walkerDir.normalized * viewDistance);
            float camHeight = Mathf.Tan(32f * Mathf.Deg2Rad) * viewDistance;
            camPos.y = camPos.y + camHeight;

            cam.follow_LookPosition = walker.position + (walkerDir.normalized * lookAtDistance); ;
            cam.follow_Position = savePos;

            mSavePosition = walker_camera.position;

            cam.smoothFactor = 1f;
        }
        else if (isPlaying)
        {
            // When paused during a run, the walker and the camera target sit at the dragged
            // progress.
            walker.position = mTrackUse.GetPosOnTrack(animationFrac, out lDirection);
            walker_camera.position = walker.position;
            cam.follow_LookPosition = walker.position;
        }

        if (animationFrac > 1f + ((speedInMeterPerSecond * (1f / (mTrackUse.TotalLength))) * Time.smoothDeltaTime * 2))
        {
            Stop();
        }

    }

    void UpdateWalkerScale()
    {
        // Scale grows with camera distance at one unit per 7.5, so 75 away gives 10, and it never
        // drops below 1.
        if (walker != null)
            walker.localScale = Vector3.one * Mathf.Max(1f, (Vector3.Distance(walker.position, cam.transform.position) / 7.5f));
    }

    public void UpdateLanguage()
    {
        mProfil.UpdateLanguage();
    }
}
