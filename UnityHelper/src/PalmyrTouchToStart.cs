/*
 * Runs a two-tap intro on this object's animator. The first tap hides the text, plays "animation",
 * sets the grandchild's material fully opaque and shows the text again 6 s later. A second tap,
 * once that state is at least 30% through, hides the text and starts a fade. Update drives the
 * material alpha from fadeCurve for one second. It then plays "Empty Start" and, 0.2 s later,
 * resets the flags and replays the first-tap path. Reset runs that same restart at once.
 */
using UnityEngine;

public class PalmyrTouchToStart : MonoBehaviour {
    private Animator _animator;
    private bool switchAnim = false;
    /// <summary>
    /// Seconds elapsed in the current fade, used as the input to fadeCurve; only ResetAnim sets it
    /// back to 0.
    /// </summary>
    private float fadeTime = 0;
    private bool fadeAnim = false;
    public Material material;
    public AnimationCurve fadeCurve;
    public GameObject text;

    private Animator Animator
    {
        get { return _animator ?? (_animator = GetComponent<Animator>()); }
    }

	// Use this for initialization
	void Start () {
        // Writes to sharedMaterial, so every renderer using that material also becomes fully
        // opaque; the RGB comes from the material field.
        this.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.color = new Color(material.color.r, material.color.g, material.color.b, 1.0f);
    }
	
	// Update is called once per frame
	void Update () {

        if (fadeAnim)
        {
            // The curve is evaluated before fadeTime advances, so the first fade frame uses the
            // curve value at 0.
            this.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.color = new Color(material.color.r, material.color.g, material.color.b, fadeCurve.Evaluate(fadeTime));
            fadeTime += Time.deltaTime;
            // After one second of fading, with fadeTime as seconds into fadeCurve, the fade ends
            // and the animation resets and restarts after 0.2 s.
            if ( fadeTime >= 1.0)
            {
                fadeAnim = false;
                Animator.Play("Empty Start");
                Invoke("ResetAnim", 0.2f);
                Invoke("OnMouseUp", 0.2f);
            }
        }
	}

    public void Reset()
    {
        Debug.Log("ResetPalmyr");
        Animator.Play("Empty Start");
        ResetAnim();
        OnMouseUp();
    }

    private void ResetAnim()
    {
        fadeAnim = false;
        fadeTime = 0;
        switchAnim = false;
    }

    private void OnMouseUp()
    {

        // With a 10 s clip, taps before 3 s are ignored, and taps during a fade cannot restart it.
        if (switchAnim && Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.3f && !fadeAnim)
        {
            text.SetActive(false);
            fadeAnim = true;
        }

        if (!switchAnim)
        { 
            text.SetActive(false);
            Animator.Play("animation");
            switchAnim = true;
            this.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.color = new Color(material.color.r, material.color.g, material.color.b, 1.0f);
            Invoke("ShowText", 6.0f);
        }
    }

    private void ShowText()
    {
        text.SetActive(true);
    }
}
