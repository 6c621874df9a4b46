/*
 * Logs this object's rotation as Euler angles each frame, in LateUpdate after all Updates.
 */
using UnityEngine;
public class PaintingBehavior : MonoBehaviour {
    
    // Use this for initialization
    void Start () {
	
	}

    void LateUpdate()
    {
        Vector3 rotationVector = transform.rotation.eulerAngles;

        Debug.Log("rotationVector:" + rotationVector);
    }
}
