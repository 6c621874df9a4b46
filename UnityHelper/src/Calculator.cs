/*
 * Drives a calculator model. A tap or click whose raycast hits an object with this object's name
 * restarts the "Calculator Work" animation, and further starts are blocked until EnableReset.
 * SubCalculator's AnimationStarted and AnimationEnded call DisableReset and HideHotspots, then
 * ShowHotspots and EnableReset. Once ActivateNumbersAnimation starts it, AnimateNumbers fades the
 * x-ray material's emission along a curve for four seconds.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Calculator : MonoBehaviour
{
	public AnimationCurve numbersAnimCurve;
	public GameObject m_calculator;
	public GameObject m_hostpots;
	public GameObject m_tapToStart;
	public GameObject m_numbers;

	public Material m_xRayMaterial;


	bool numbersAnimActive = false;

	float numbersAnimTime;

	/// <summary>
	/// Gates both input paths; it is cleared when an animation starts and set again only by
	/// EnableReset.
	/// </summary>
	bool canReset = true;

	void OnEnable()
	{
		// Turns the animator back on at activation, since EnableReset turns it off.
		m_calculator.GetComponent<Animator>().enabled = true;
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		RegisterClick();
		RegisterTouch();
		AnimateNumbers();
	}

	void RegisterTouch()
	{
		// Skips input while a UI element is selected, so taps on the UI do not reach the model.
		if(EventSystem.current.currentSelectedGameObject == null)
		{
			if (Input.touchCount >= 1 && canReset)
			{
				Debug.Log("RegisterTouch");
				Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit))
				{


					Debug.Log("Ray Hit " + hit.collider.gameObject.name);

					// Matches by name rather than by reference, so any collider on an object with
					// the same name also starts the animation.
					if (hit.collider.gameObject.name == gameObject.name) {
						m_calculator.GetComponent<Animator> ().enabled = true;
						// Plays layer 0 from normalized time 0, which restarts the clip even if it
						// is partway through.
						m_calculator.GetComponent<Animator> ().Play ("Calculator Work", 0, 0); 
						canReset = false;
					} 
				}
			}
		}
	}

	void RegisterClick()
	{
		if(EventSystem.current.currentSelectedGameObject == null){
			if (Input.GetMouseButtonDown(0) && canReset)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit))
				{


					Debug.Log("Ray Hit " + hit.collider.gameObject.name);

					if (hit.collider.gameObject.name == gameObject.name) {
						m_calculator.GetComponent<Animator> ().enabled = true;
						m_calculator.GetComponent<Animator> ().Play ("Calculator Work", 0, 0); 
						canReset = false;
					} 
				}
			}
		}
	}

	public void EnableReset(){
		canReset = true;
		m_tapToStart.SetActive (true);
		// With the animator disabled, the model stays frozen until the next hit enables it again.
		m_calculator.GetComponent<Animator> ().enabled = false;
	}

	public void DisableReset(){
		canReset = false;
		m_tapToStart.gameObject.SetActive (false);
	}

	public void HideHotspots(){
		m_hostpots.SetActive (false);
	}

	public void ShowHotspots(){
		m_hostpots.SetActive (true);
	}


	void AnimateNumbers(){
		if (numbersAnimActive) {
			// All three channels take the same curve value, so the emission is a grey whose
			// brightness follows the curve.
			m_xRayMaterial.SetColor ("_EmissionColor",  new Color(numbersAnimCurve.Evaluate(numbersAnimTime),numbersAnimCurve.Evaluate(numbersAnimTime),numbersAnimCurve.Evaluate(numbersAnimTime)));
			numbersAnimTime += Time.deltaTime;
			// Stops after four seconds of frame time; the last colour set stays on the material.
			if (numbersAnimTime >= 4f) {
				numbersAnimActive = false;
			}
		}
	}

	void ActivateNumbersAnimation(){
		// Restarts the fade from curve time 0.
		numbersAnimTime = 0;
		numbersAnimActive = true;
	}

	void PlayNumbersSlideAnimation(){
		m_numbers.GetComponent<Animator> ().Play ("NumbersAnim");
	}

	public void ShowHotspot1(){
		// Stops whatever the first ARViewerControllerBase found in the scene is running, then
		// plays the hotspot clip.
		FindObjectOfType <ARViewerControllerBase> ().StopCurrentBehavior ();
		transform.GetComponent<Animator> ().Play ("Hotspot1");
	}

	public void StartVideo(){
		FindObjectOfType <IVideoPlayer> ().TryPlayVideo ("sample.mp4");
	}
}
