/*
 * Replays the named animation from its start when this object is tapped or left-clicked. This only
 * happens once the current layer-0 state has finished, meaning its normalized time is at least 1.
 * The hit is found by raycasting from the main camera through the touch or mouse point.
 */
using UnityEngine;

public class TapToReplay : MonoBehaviour {

	public string m_AnimationName;
	private Animator animator;
	private int animationHash;


	// Use this for initialization
	void Start () {
		// The hash is computed once here, so changing m_AnimationName after Start has no effect.
		animationHash = Animator.StringToHash (m_AnimationName);
		animator = GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update () {
		RegisterTap ();
		RegisterMouseClick ();
	}

	private void RegisterTap(){
		// This is true on every frame a finger stays down, so a held touch replays again each time
		// the animation finishes.
		if (Input.touchCount > 0) {
			Debug.Log (animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
			//if we have finished playing the animation
			if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f){
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit)) {
					// Matching is by name, so any other object sharing this name also triggers the
					// replay.
					if (hit.collider.gameObject.name == this.gameObject.name) {
						animator.Play(animationHash, 0, 0.0f);
					}
				}
			}
		}
	}

	private void RegisterMouseClick()
	{

		if (Input.GetMouseButtonDown(0))
		{
			Debug.Log (animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
			//if we have finished playing the animation
			if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f){
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;

				if (Physics.Raycast(ray, out hit)) {
					if (hit.collider.gameObject.name == this.gameObject.name) {
						animator.Play(animationHash, 0, 0.0f);
					}
				}
			}
		}
	}

}
