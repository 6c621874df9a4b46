using UnityEngine;

[RequireComponent(typeof(Collider))]
public class OnMouseExecuteAction : MonoBehaviour{

     public MouseExecutionScript m_action;

    // Use this for initialization
    void Start () {

        // Sets a global physics flag so that trigger colliders also receive OnMouseDown, which
        // affects all raycasts.
        Physics.queriesHitTriggers = true;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnMouseDown()
    {
         // Throws when m_action is unassigned.
         m_action.OnMouseExecution ();
    }

}
