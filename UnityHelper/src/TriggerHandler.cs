/*
 * Each frame raycasts from the main camera at a new single touch or a left mouse press. Hitting an
 * object named "trigger_1" or "trigger_2" activates text_1 or text_2. Nothing here deactivates the
 * texts again.
 */
using UnityEngine;

public class TriggerHandler : MonoBehaviour {
    private Camera cam;
    public GameObject text_1;
    public GameObject text_2;

	// Use this for initialization
	void Start () {
        cam = Camera.main;
        Debug.Log("TriggerHandler starting");
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);

            // This return exits all of Update, so the mouse check is also skipped on any frame
            // with one touch that is not just beginning.
            if (touch.phase != TouchPhase.Began)
            {
                return;
            }
            Debug.Log("TriggerHandler handle touch");
        
            RaycastHit hit;
        
            if (Physics.Raycast(cam.ScreenPointToRay(touch.position), out hit))
            {
                Debug.Log("TriggerHandler object find " + hit.collider.gameObject.name);
                HandleTrigger(hit.collider.gameObject.name);
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
            {
                HandleTrigger(hit.collider.gameObject.name);
            }
        }
	}

    private void HandleTrigger(string name)
    {
        // The names are compared exactly, and both checks run, so one name activates at most one
        // text.
        if (name == "trigger_1")
        {
            text_1.SetActive(true);
        }
        if (name == "trigger_2")
        {
            text_2.SetActive(true);
        }
    }
}
