/*
 * Each click toggles the hotspot: it opens the shared popup with its title and text, or closes it.
 * It also reports the new state to an optional HotSpotActivationBehaviour on the same object. Each
 * LateUpdate turns the hotspot around its vertical axis to face the main camera.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Default behavior for the hotspots.
/// </summary>
public class QuaveRiaHotSpotBehaviour : MonoBehaviour
{
    public interface HotSpotActivationBehaviour
    {
        void OnValueChanged(bool isActive);
    }

    public string m_title;
    [TextArea(5, 3)] public string m_text;

    Camera mainCamera;
    bool active = false;

    HotSpotActivationBehaviour m_activationBehaviour;

    void Start()
    {
        mainCamera = Camera.main;
        // GetComponent with an interface type finds any component on this object that implements
        // it.
        m_activationBehaviour = GetComponent<HotSpotActivationBehaviour>();
    }

    void OnMouseDown()
    {
        // The toggle state is kept per hotspot, separately from the popup's own flag.
        active = !active;

        if (active)
        {
            PopupHandler.Instance.ShowPopup(m_title, m_text);
        }
        else
        {
            PopupHandler.Instance.ClosePopup();
        }

        if (m_activationBehaviour != null)
        {
            m_activationBehaviour.OnValueChanged(active);
        }
    }

    void LateUpdate()
    {
        if (null != mainCamera)
        {
            Vector3 c= mainCamera.transform.position;
            // Uses the camera's x and z with the hotspot's own height, so it turns only around the
            // y axis.
            transform.LookAt(new Vector3(c.x, transform.position.y, c.z)); 
               
        }
    }

    void OnGUI()
    {
        if (active)
        {
        }
    }
}
