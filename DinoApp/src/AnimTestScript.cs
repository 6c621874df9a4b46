/*
 * Draws a Hide button only while SetActive(true) has been called; clicking it deactivates this
 * GameObject and clears the flag. The other lifecycle and interface methods do nothing, and
 * IsPlaying always returns false.
 */
using UnityEngine;

public class AnimTestScript : MonoBehaviour, IDinoAnimationScript {

	private bool isActive = false;

    void IDinoAnimationScript.StartOrStop()
    {
    }

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		}
	void OnGUI() {
        if (isActive) {
            if (GUI.Button(new Rect(10, 10, 175, 50), "<size=30>Hide</size>")) {
                gameObject.SetActive(false);
                isActive = false;
            }
        }
	}

    public void SetActive(bool active)
    {
        isActive = active;
    }

    public Rect GetGuiRect()
    {
        return new Rect(0,0,175,75);
    }

    public bool IsPlaying()
    {
        return false;
    }

    public void Stop()
    {

    }
}
