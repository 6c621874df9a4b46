/*
 * Destroys its own game object whenever Done is called.
 */
using UnityEngine;


public class TapEffectController : MonoBehaviour {

	private void Done() {
		Destroy (gameObject);
	}
}
