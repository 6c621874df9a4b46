/*
 * After a start delay, this plays a trigger animation once the camera comes close enough to an
 * object it can see unblocked, then waits ten seconds before it can fire again. Start caches the
 * animator, the collider and the idle hash, and schedules StartAutoanimate with Invoke. Update
 * acts only while that flag is set and the animator is not playing. Firing clears the flag and
 * schedules it again.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class AutoAnimateBehavior : MonoBehaviour {

    public string m_idleStateName = "idle";
    public string m_animateTriggerName = "roar";
    public int m_animationDelayStart = 5;
    public float m_nearDistance = 1f;

    bool _shouldAutoAnimate = false;
    int _idleStateHash;
    Animator m_animator;
    Camera mainCamera;
    Collider m_Collider;

    // Use this for initialization
    void Start () {
        m_animator = GetComponent<Animator> ();
        _idleStateHash = Animator.StringToHash (m_idleStateName);

        m_Collider = GetComponent<Collider>();
        // Falls back to a collider on a child; Update reads the collider's bounds centre, so one
        // has to exist.
        if (m_Collider == null) m_Collider = GetComponentInChildren<Collider>();

        mainCamera = Camera.main;

        // Invoke takes this int as a delay in seconds; auto-animation stays off until it fires.
        Invoke("StartAutoanimate", m_animationDelayStart);
    }
    
    // Update is called once per frame
    void Update () {

        
        if (IsPlaying () || !_shouldAutoAnimate)
            return;

        Camera camera = Camera.main;
        // Casts from the camera through the collider's centre; the first hit must be this
        // transform or one of its children, so an occluded object does not count.
        Ray ray = camera.ScreenPointToRay(camera.WorldToScreenPoint(m_Collider.bounds.center));
        RaycastHit hit;
        if (Physics.Raycast (ray, out hit)) {

            if (hit.transform.IsChildOf (transform)) {
                // Compares squared distances, which avoids a square root: with m_nearDistance 1, a
                // hit 0.8 away gives 0.64 <= 1 and fires.
                Vector3 cameraToHit = camera.transform.position - hit.point;
                float distance = cameraToHit.sqrMagnitude;
                if (distance <= m_nearDistance * m_nearDistance)
                {
                    StartAnimation();
                    _shouldAutoAnimate = false;
                    Invoke("StartAutoanimate", 10);
                }
            }
        }
    }

    public bool IsPlaying(){
        // True when layer 0 is in a state other than idle and is not in a transition.
        return m_animator.GetCurrentAnimatorStateInfo (0).shortNameHash != _idleStateHash && !m_animator.IsInTransition (0);
    }

    void StartAutoanimate(){
        _shouldAutoAnimate = true;
    }

    void StartAnimation () {
        m_animator.SetTrigger (m_animateTriggerName);
    }

    public void StopAnimation () {
        // Clears any pending trigger first, so it cannot restart the animation after the jump to
        // idle.
        m_animator.ResetTrigger (m_animateTriggerName);
        // Plays the idle state from normalized time 0.
        m_animator.Play (_idleStateHash, -1, 0f);
    }
}
