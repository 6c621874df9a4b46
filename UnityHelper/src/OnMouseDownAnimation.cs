/*
 * Toggles an animation on mouse down. Awake picks the target's Animator and hashes the optional
 * state names. Each click sets the start trigger when the target is idle or no stop trigger is
 * set, and otherwise sets the stop trigger.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class OnMouseDownAnimation : MonoBehaviour {

    public string m_startAnimationTrigger;
    public string m_stopAnimationTrigger;
    public string m_animationNameInAnimator;
    public string m_idleNameInAnimator;
    public GameObject target;

    int _animationHash, _idleHash;
    Animator m_Animator;

    void Awake () {

        // if adn object is no defined, the game object is used.
        if (target == null)
            target = gameObject;

        // If the target has no Animator, this stays null and clicks only log a message.
        m_Animator = target.GetComponent<Animator>();

        // An unset name leaves its hash at 0.
        if (!string.IsNullOrEmpty(m_animationNameInAnimator))
            _animationHash = Animator.StringToHash(m_animationNameInAnimator);

        if (!string.IsNullOrEmpty(m_idleNameInAnimator))
            _idleHash = Animator.StringToHash(m_idleNameInAnimator);

    }


    // Update is called once per frame
    void Update ()
    {

    }

    void OnMouseDown()
    {
        if (m_Animator == null)
        {
            Debug.Log ("No animator");
            return;
        }
        Debug.Log ("OnMouseDown");
        // With no stop trigger, every click sends the start trigger; otherwise the idle check
        // makes clicks alternate between start and stop.
        if (string.IsNullOrEmpty(m_stopAnimationTrigger) || m_Animator.GetCurrentAnimatorStateInfo(0).shortNameHash == _idleHash)
        {
            m_Animator.SetTrigger(m_startAnimationTrigger);
        }
        else
        {
            m_Animator.SetTrigger(m_stopAnimationTrigger);
        }
    }
   
}
