/*
 * Implements the hot spot activation callback, only logging each change.
 */
using UnityEngine;
using static QuaveRiaHotSpotBehaviour;

public class TestHsAction : MonoBehaviour, HotSpotActivationBehaviour {

    public void OnValueChanged(bool isActive)
    {
        Debug.Log("on value changed");
    }
}
