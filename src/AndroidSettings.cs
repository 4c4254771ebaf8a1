using UnityEngine;

public class AndroidSettings : MonoBehaviour
{
    public BGResizer BG;

    // Start is called before the first frame update
    void Start()
    {
        //Keeping the screen On and Landscape
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // BG is optional; the background is only rescaled when a resizer is assigned.
        if (BG)
            BG.BGResize();

    }   
}
