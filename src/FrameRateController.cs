using UnityEngine;

/// <summary>
/// The map needs few frames, so the frame rate stays low to save battery. Video, the photo camera
/// and AR override the throttle while they run.
/// </summary>
public class FrameRateController
{
    private int throttledFrameRate = 30;
    private int fullFrameRate = 60;

    public FrameRateController()
    {
        Application.targetFrameRate = throttledFrameRate;
    }

    public void ThrottleOverride(bool overrideThrottle)
    {
        Application.targetFrameRate = overrideThrottle ? fullFrameRate : throttledFrameRate;
    }
}
