/*
 * Handles the simulation's start, play, pause and stop buttons and sets which of them are visible.
 * Each click handler needs a SimulationModule and reads the simulation state from the camera mode.
 * It then calls the module and switches the buttons. SimulationModule also calls simuPlaying,
 * simuStopped and simuPaused itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimuButtonScript : MonoBehaviour
{
    public Button startButton;
    public Button playButton;
    public Button pauseButton;
    public Button stopButton;
    public Button speedButton;

    //button on click effect
    public void playOrStartClicked()
    {
        SimulationModule lSimu;
        if (!BaseApplication.GetModule<SimulationModule>(out lSimu))
        {
            return;
        }
        // Starting or resuming is allowed only when the camera is not following the walker: in
        // Basic, the mode Stop leaves it in, or in RotateAround, the mode Pause leaves it in.
        if (!((BaseApplication.GetInstance().CameraMgr.Mode == CamMode.Basic) ||
            (BaseApplication.GetInstance().CameraMgr.Mode == CamMode.RotateAround)))
        {
            return;
        }
        lSimu.Play();
        simuPlaying();
    }

    public void stopClicked()
    {
        SimulationModule lSimu;
        if (!BaseApplication.GetModule<SimulationModule>(out lSimu))
        {
            return;
        }
        // Stopping works while playing (FollowTarget) or while paused (RotateAround).
        if ((BaseApplication.GetInstance().CameraMgr.Mode != CamMode.FollowTarget) &&
            (BaseApplication.GetInstance().CameraMgr.Mode != CamMode.RotateAround))
        {
            return;
        }

        lSimu.Stop();
        simuStopped();
    }

    public void pauseClicked()
    {
        SimulationModule lSimu;
        if (!BaseApplication.GetModule<SimulationModule>(out lSimu))
        {
            return;
        }
        // Pausing works only while the camera follows the walker.
        if (BaseApplication.GetInstance().CameraMgr.Mode == CamMode.FollowTarget)
        {
            lSimu.Pause();
            simuPaused();
        }
    }

    //button state methods chosen by simu script
    public void simuPlaying()
    {
        // The speed button is toggled only in the "EVLAVAN" template. Other templates leave it as it
        // is.
        if (ConfigurationManager.GetTemplate() == "EVLAVAN")
        {
            speedButton.gameObject.SetActive(true);
        }
        // Playing shows pause and stop. Stopped shows only start. Paused shows play, to resume,
        // and stop.
        startButton.gameObject.SetActive(false);
        playButton.gameObject.SetActive(false);
        pauseButton.gameObject.SetActive(true);
        stopButton.gameObject.SetActive(true);
    }

    public void simuStopped()
    {
        if (ConfigurationManager.GetTemplate() == "EVLAVAN")
        {
            speedButton.gameObject.SetActive(false);
        }
        startButton.gameObject.SetActive(true);
        playButton.gameObject.SetActive(false);
        pauseButton.gameObject.SetActive(false);
        stopButton.gameObject.SetActive(false);
    }

    public void simuPaused()
    {
        if (ConfigurationManager.GetTemplate() == "EVLAVAN")
        {
            speedButton.gameObject.SetActive(true);
        }
        startButton.gameObject.SetActive(false);
        playButton.gameObject.SetActive(true);
        pauseButton.gameObject.SetActive(false);
        stopButton.gameObject.SetActive(true);
    }
}
