using UnityEngine;

namespace QuaveRia.UnityHelper
{
    /// <summary>
    /// This component can be used to pause the animation on a sprite animator just for a second.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class DelayedAnimator : MonoBehaviour
    {
        /// <summary>
        /// The delay we should wait until we enable the animator again.
        /// </summary>
        public float m_delay;

        /// <summary>
        /// The animator component.
        /// </summary>
        private Animator m_animator;

        /// <summary>
        /// Called when the script instance is created.
        /// </summary>
        private void Awake()
        {
            // RequireComponent guarantees an Animator exists here.
            this.m_animator = this.GetComponent<Animator>();
        }

        /// <summary>
        /// Called when the behaviour object got enabled.
        /// </summary>
        private void OnEnable()
        {
            // Disable the animator first
            this.m_animator.enabled = false;

            // Re-enable it after the delay
            Invoke("StartAnim", this.m_delay);
        }

        /// <summary>
        /// Re-enables the animator.
        /// </summary>
        private void StartAnim()
        {
            // Re-enable the animator
            this.m_animator.enabled = true;
        }
    }
}
