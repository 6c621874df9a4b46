/*
 * On enable, turns the first Light found to face opposite this object's yaw, keeping the light's
 * pitch and roll.
 */
using UnityEngine;
public class LightCorrection : MonoBehaviour {



	void OnEnable(){
		Light light = FindObjectOfType<Light> ();
		if (light != null) {
			GameObject o = light.gameObject;	
			o.transform.rotation = Quaternion.Euler (o.transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y + 180f, o.transform.rotation.eulerAngles.z);
		}
	}

}
