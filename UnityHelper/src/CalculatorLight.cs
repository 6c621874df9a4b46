/*
 * Replays a model's animation when a tap or click raycast hits an object with this object's name,
 * but only while layer 0 of its animator is in the "Idle" state. Touch and mouse input run the
 * same check each frame, and both set the "Repeat" trigger.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CalculatorLight : MonoBehaviour {
    /// <summary>
    /// Hash of the "Idle" state, compared against layer 0's current short name hash.
    /// </summary>
    private int _idleHash = Animator.StringToHash ("Idle");

    Animator m_animator;

    void Awake(){
        m_animator = GetComponent<Animator>();
    }

    void OnEnable(){
        // Turns the animator back on each time the object becomes active.
        m_animator.enabled = true;
    }

    void Update(){
        RegisterTouch();
        RegisterClick();
    }

    void RegisterTouch()
    {
        // Ignores input while a UI element is selected.
        if (EventSystem.current.currentSelectedGameObject == null) {
            // Reads the first touch on every frame a finger is down; the Idle check allows a
            // replay only while the animator is at rest.
            if (Input.touchCount >= 1 && m_animator.GetCurrentAnimatorStateInfo (0).shortNameHash == _idleHash) {
                Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
                RaycastHit hit;
                if (Physics.Raycast (ray, out hit)) {


                    if (hit.collider.gameObject.name == gameObject.name) {
                        m_animator.enabled = true;
                        m_animator.SetTrigger ("Repeat");
                    }
                }
            }
        }
    }

    void RegisterClick()
    {
        if (EventSystem.current.currentSelectedGameObject == null) {
            if (Input.GetMouseButtonDown (0) && m_animator.GetCurrentAnimatorStateInfo (0).shortNameHash == _idleHash) {
                Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast (ray, out hit)) {


                    Debug.Log ("Ray Hit " + hit.collider.gameObject.name);

                    // Matches by name, so any collider on an object with the same name also
                    // triggers the replay.
                    if (hit.collider.gameObject.name == gameObject.name) {
                        m_animator.enabled = true;
                        m_animator.SetTrigger ("Repeat");
                    }
                }
            }
        }
    }
}
