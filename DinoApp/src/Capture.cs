using UnityEngine;

/// <summary>
/// Asks the host app to record the screen; StopCapturing gives the video's file name in the picture
/// folder.
/// </summary>
public class Capture : MonoBehaviour
{
    public void StartCapturing()
    {
        AndroidHelper.UnityHelper().CallStatic("startCapture", QuaveRiaAndroidHelper.GetUnityActivity());
    }

    public string StopCapturing()
    {
        return AndroidHelper.UnityHelper().CallStatic<string>("stopCapture", QuaveRiaAndroidHelper.GetUnityActivity());
    }
}
