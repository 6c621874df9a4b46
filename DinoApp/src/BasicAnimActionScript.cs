/*
 * Drives a roar animation on the required Animator and reports whether it is running;
 * GetButtonTexture uses IsPlaying to pick the stop or play sprite.
 */
using UnityEngine;

[RequireComponent(typeof (Animator))]
public class BasicAnimActionScript : MonoBehaviour, IActionScript
{
	private const float NEAR_DISTANCE = 1f;
	private const float LOOKAT_DISTANCE = 1.5f;

	public Sprite m_playButton;
	public Sprite m_stopButton;

	public bool m_isAutoAnimate;

	private Camera mainCamera;
	[field: SerializeField] public Animator m_Animator { get; private set; }
	private Collider m_Collider;
	private bool _shouldAutoAnimate;
	private int idleHash = Animator.StringToHash ("idle");

	void Start ()
	{
	}

	void OnCollisionEnter (Collision col)
	{
		Debug.Log ("Dino hit ground");
	}

	void Awake ()
	{
		m_Animator = GetComponent<Animator> ();
	}

	public bool IsPlaying ()
	{
		if (m_Animator != null) {
			// Layer 0 counts as not playing while it is in idle or in any transition, so roar
			// blending back to idle already returns false.
			return !(m_Animator.GetCurrentAnimatorStateInfo (0).shortNameHash == idleHash || m_Animator.IsInTransition (0));
		}
		return false;
	}

    public void StartAcion()
    {
        m_Animator.SetTrigger("roar");
    }

    public void StopAcion()
    {
        m_Animator.ResetTrigger("roar");
        // The trigger is cleared first so that a pending roar does not fire after the jump to
        // idle.
        m_Animator.Play("idle", -1, 0f);
    }

    public Sprite GetButtonTexture()
    {
        return IsPlaying() ? m_stopButton : m_playButton;
    }
}
