/*
 * Logs on start and on collision, and has a helper that classifies which face of an object a ray
 * struck. ReturnDirection casts a ray from one object toward another and compares the hit normal
 * with that collider's local axes. SetTargetPlane stores the plane that the helper prints in its
 * debug logs.
 */
using UnityEngine;

public class AutoScaller : MonoBehaviour {
	public double defaultScale = 1;
	private double scale = 1;
	private float minScale = 0.1f;
	private bool isScaled = false;
	double lastScale;
	private Plane plane;

	private enum HitDirection
		{
			None,
			Top,
			Bottom,
			Forward,
			Back,
			Left,
			Right}
		;

		// Use this for initialization
		void Start ()
		{
				Debug.Log ("Start scaler");
		}

		void Reset ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
		
		}

		void OnCollisionEnter (Collision col)
		{
				Debug.Log ("Autoscaller collision");
		}

		private HitDirection ReturnDirection (GameObject Object, GameObject ObjectHit)
		{
				HitDirection hitDirection = HitDirection.None;
                RaycastHit rayhit;
				Vector3 dir = (Object.transform.position - ObjectHit.transform.position).normalized;
				Ray ray = new Ray (ObjectHit.transform.position, dir);
				if (Physics.Raycast (ray, out rayhit)) {
						if (rayhit.collider != null) {
								Vector3 HitNormal = rayhit.normal;
								Debug.Log ("up : " + plane.normal + " " + HitNormal);
								// The raycast normal is already in world space; TransformDirection
								// rotates it again by the hit transform before it is compared with
								// that transform's world axes.
								HitNormal = rayhit.transform.TransformDirection (HitNormal);
								Debug.Log ("up transform : " + plane.normal + " " + HitNormal);
								// Unity's Vector3 equality allows only a tiny tolerance, so a
								// normal that lies off every axis leaves the result as None.
								if (HitNormal == rayhit.transform.up) {
										hitDirection = HitDirection.Top;
								}
								if (HitNormal == -rayhit.transform.up) {
										hitDirection = HitDirection.Bottom;
								}
								if (HitNormal == rayhit.transform.forward) {
										hitDirection = HitDirection.Forward;
								}
								if (HitNormal == -rayhit.transform.forward) {
										hitDirection = HitDirection.Back;
								}
								if (HitNormal == rayhit.transform.right) {
										hitDirection = HitDirection.Right;
								}
								if (HitNormal == -rayhit.transform.right) {
										hitDirection = HitDirection.Left;
								}
						}

				}
				return hitDirection;
		}

		public void SetTargetPlane (Plane plane)
		{
				this.plane = plane;
				Reset ();
		}
}
