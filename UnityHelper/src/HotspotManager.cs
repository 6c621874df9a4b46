/*
 * Singleton: Instance returns an existing HotspotManager or creates one on a new GameObject.
 */
using UnityEngine;

public class HotspotManager : MonoBehaviour {

    public static HotspotManager Instance{
        get{
            return FindObjectOfType<HotspotManager> () ?? NewInstance();
        }
    }

    static HotspotManager NewInstance(){
        GameObject go = new GameObject();
        // Kept across scene loads, so later lookups find this same instance.
        DontDestroyOnLoad(go);
        return go.AddComponent<HotspotManager> ();
    }

    public void OnHospotSelected()
    {
    }
}
