/*
 * Abstract component base whose StopCurrentBehavior does nothing unless a subclass overrides it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public abstract class ARViewerControllerBase : MonoBehaviour {

    public virtual void StopCurrentBehavior(){}

}
