/*
 * Base component whose OnMouseExecution does nothing; OnMouseExecuteAction calls it on mouse down.
 */
using UnityEngine;

public class MouseExecutionScript : MonoBehaviour {

	public virtual void OnMouseExecution(){}

}
