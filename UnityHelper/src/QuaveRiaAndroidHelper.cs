/*
 * Through Unity's Java bridge, fetches and caches an Android repository singleton and the current
 * Unity activity, then asks the repository for an ADF UUID and the AR media directory. When the
 * repository cannot be obtained, both getters return fixed fallback values. HotSpotImageBinder
 * prepends the directory to image names when it loads files.
 */
using UnityEngine;


public class QuaveRiaAndroidHelper : MonoBehaviour
{
    /// <summary>
    /// Cached after the first successful lookup; a failed lookup leaves it null, so the next call
    /// tries again.
    /// </summary>
    private static AndroidJavaObject unityRepository;
    private static AndroidJavaObject m_unityActivity;
    
    public static AndroidJavaObject getRepository()
    {
        if (unityRepository == null)
        {
            try
            {
                AndroidJavaClass repositoryClass = new AndroidJavaClass("com.quaveria.repositories.UnityRepository");
                // Any exception is logged and swallowed, leaving the cache null.
                unityRepository = repositoryClass.CallStatic<AndroidJavaObject>("getInstance");
            }
            catch (System.Exception e)
            {
                Debug.Log (e.Message);
            }
        }
        
        return unityRepository;
    }
    
    public static string GetAdfUuid()
    {
        if (getRepository() != null)
            return getRepository().Call<string>("getAdfUuid");
        else
            return "9c982274-f99f-4499-afb5-8fb3339ffe62";
   }
    
    public static string GetArDirectory()
    {
        if (getRepository() != null)
            return getRepository().Call<string>("getArDirectory" , GetUnityActivity());
        else
            return "F:/PROJECTS/Unity/QuaveRia_Player/ar/";
    }
    
    
    public static AndroidJavaObject GetUnityActivity()
    {
        if (m_unityActivity == null)
        {
            try
            {
                AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                m_unityActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            catch (AndroidJavaException e)
            {
                Debug.Log("AndroidJavaException : " + e.Message);
                m_unityActivity = null;
            }
        }
        
        return m_unityActivity;
    }
}
