/*
 * Forwards each platform request to a static method of the Java class
 * com.quaveria.unityhelper.UnityHelper, passing the Unity activity from QuaveRiaAndroidHelper
 * first and then any flag or path. Each call builds a fresh AndroidJavaClass through
 * UnityHelper(), which Capture also uses for recording. AndroidQuit is the only method that skips
 * that class and calls finish on the activity itself.
 */
using UnityEngine;

/// <summary>
/// Passes the app's platform calls to the host app's UnityHelper with the Unity activity.
/// </summary>
public static class AndroidHelper
{
    internal static AndroidJavaClass UnityHelper()
    {
        return new AndroidJavaClass("com.quaveria.unityhelper.UnityHelper");
    }

    public static void ForceCameraPermission(bool neverAsk)
    {
        UnityHelper().CallStatic("forceCameraPermission", QuaveRiaAndroidHelper.GetUnityActivity(), neverAsk);
    }

    public static void ForceWritePermission(bool neverAsk)
    {
        UnityHelper().CallStatic("forceWritePermission", QuaveRiaAndroidHelper.GetUnityActivity(), neverAsk);
    }

    public static void ForceRecordPermission(bool neverAsk)
    {
        UnityHelper().CallStatic("forceRecordPermission", QuaveRiaAndroidHelper.GetUnityActivity(), neverAsk);
    }

    public static void ShowVideo()
    {
        UnityHelper().CallStatic("showVideo", QuaveRiaAndroidHelper.GetUnityActivity());
    }

    /// <summary>
    /// The folder comes back without a trailing slash, so HiResScreenShots adds "/" before the file
    /// name.
    /// </summary>
    public static string GetPictureFolder()
    {
        return UnityHelper().CallStatic<string>("getPictureFolder", QuaveRiaAndroidHelper.GetUnityActivity());
    }

    public static void OpenGallery(string path)
    {
        UnityHelper().CallStatic("openGallery", QuaveRiaAndroidHelper.GetUnityActivity(), path);
    }

    public static void AndroidQuit()
    {
        QuaveRiaAndroidHelper.GetUnityActivity().Call("finish");
    }
}
