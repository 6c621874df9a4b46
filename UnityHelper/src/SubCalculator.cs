/*
 * Animation-event receiver that forwards start and end to the Calculator two levels up, hiding
 * hotspots and blocking restarts during playback.
 */
using UnityEngine;

public class SubCalculator : MonoBehaviour {
	void AnimationStarted(){
		transform.parent.parent.GetComponent<Calculator> ().HideHotspots ();
		transform.parent.parent.GetComponent<Calculator> ().DisableReset ();
	}

	void AnimationEnded(){
		transform.parent.parent.GetComponent<Calculator> ().ShowHotspots();
		transform.parent.parent.GetComponent<Calculator> ().EnableReset();
	}
}
