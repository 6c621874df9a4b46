/*
 * Activates every assigned object once, after delayInSeconds of scaled time, using a coroutine
 * started in Start.
 */
using System.Collections;
using UnityEngine;

class DelayedSpawnBehavior : MonoBehaviour
{
    public float delayInSeconds = 3f;
    public GameObject[] objects;



    // Use this for initialization
    void Start () {
        // With no array assigned, nothing is scheduled.
        if(objects != null)
            StartCoroutine(SpawnObjects());
    }

    IEnumerator SpawnObjects()
    {
   


        yield return new WaitForSeconds(delayInSeconds);

        foreach (GameObject o in objects){
            o.SetActive(true);
        }
    }

}
