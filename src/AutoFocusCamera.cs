/*
 * Registers two Vuforia callbacks so the device camera switches to continuous autofocus once
 * Vuforia starts and again each time it resumes.
 */
using UnityEngine;
using Vuforia;

/// <summary>
/// Auto focus of the AR Camera
/// </summary>
public class AutoFocusCamera : MonoBehaviour
{

    // Use this for initialization
    void Start () {
        VuforiaARController.Instance.RegisterVuforiaStartedCallback(OnVuforiaStarted);
        VuforiaARController.Instance.RegisterOnPauseCallback(OnPaused);
    }

    private void OnVuforiaStarted()
    {
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    private void OnPaused(bool paused)
    {
        // Only the resume case (paused false) reapplies the mode; pausing leaves it alone.
        if (!paused)
        {
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
        }
    }
}
