/*
 * Each frame, places this UI element at the screen position of m_location, and parks it far
 * off-screen while that point is behind the camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHotspotFollower : MonoBehaviour
{
    public GameObject m_location;

    RectTransform rTransform;
    Camera mainCamera;

	// Use this for initialization
	void Start () {

        mainCamera = Camera.main;
        rTransform = GetComponent<RectTransform>();

        // Starts off-screen until the first Update positions it.
        rTransform.position = new Vector2(-10000, -10000);
    }
	
	// Update is called once per frame
	void Update () {
        Vector3 screenPoint = mainCamera.WorldToScreenPoint(m_location.transform.position);
        // A negative z means the point is behind the camera, where its projected x and y would be
        // mirrored.
        if(screenPoint.z >= 0)
            rTransform.position = new Vector2(screenPoint.x, screenPoint.y);
        else
            rTransform.position = new Vector2(-10000, -10000);
    }
}
