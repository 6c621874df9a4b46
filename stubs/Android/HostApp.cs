// Stand-in for the Android app that hosts the Unity player (its Java side), reached through
// AndroidJavaClass by these full names. A host program, not rebuilt: the device's storage is the
// folder of the ANDROID_STORAGE setting (default: ./storage); recording writes a placeholder file
// (no encoder), thumbnails are blank PNGs, and what the app would open is a Debug.Log line.
using System;
using System.IO;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();

        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            GameObject go = GameObject.Find(gameObjectName);
            if (go != null) go.SendMessage(methodName, message);
        }
    }

    public class UnityPlayerActivity
    {
        public void finish() { Debug.Log("host: activity finished"); Application.Quit(); }
    }
}

namespace com.quaveria.repositories
{
    public class UnityRepository
    {
        static UnityRepository s_instance;
        readonly string m_adfUuid = Guid.NewGuid().ToString();

        internal static string Storage(string folder)
        {
            string dir = Path.Combine(Environment.GetEnvironmentVariable("ANDROID_STORAGE") ?? Path.Combine(Directory.GetCurrentDirectory(), "storage"), folder);
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static UnityRepository getInstance() { return s_instance ?? (s_instance = new UnityRepository()); }

        /// <summary>The area description the host app has loaded.</summary>
        public string getAdfUuid() { return m_adfUuid; }
        public string getArDirectory(object activity) { return Storage("ar") + "/"; }
    }
}

namespace com.quaveria.unityhelper
{
    using com.quaveria.repositories;
    using com.unity3d.player;

    public class UnityHelper
    {
        static string s_recording;

        public static byte[] getVideoThumbs(string path) { return new Texture2D(320, 180).EncodeToPNG(); }
        public static string getPictureFolder(object activity) { return UnityRepository.Storage("Pictures"); }
        public static void showVideo(object activity) { Debug.Log("host: show video"); }
        public static void openGallery(object activity, string path) { Debug.Log("host: open gallery at " + path); }
        public static void forceCameraPermission(object activity, bool neverAsk) { Debug.Log("host: force camera permission, never ask " + neverAsk); }

        public static void forceWritePermission(object activity, bool neverAsk) { Granted("write", 1, neverAsk); }
        public static void forceRecordPermission(object activity, bool neverAsk) { Granted("record", 2, neverAsk); }

        // The user grants it in the host's dialog; the answer goes back to the DinoManager object.
        static void Granted(string what, int id, bool neverAsk)
        {
            Debug.Log("host: force " + what + " permission, never ask " + neverAsk + ": granted");
            UnityPlayer.UnitySendMessage("DinoManager", "OnForcePermissionFinished", "{\"permissionId\":" + id + "}");
        }

        public static void startCapture(object activity)
        {
            s_recording = "VID_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".mp4";
            Debug.Log("host: recording the screen to " + s_recording);
        }

        public static string stopCapture(object activity)
        {
            File.WriteAllText(Path.Combine(getPictureFolder(activity), s_recording), "placeholder video: no encoder");
            Debug.Log("host: recording stopped");
            return s_recording;
        }
    }
}
