/*
 * Each click flips isVisible and sets every object in m_Objects to match. Turning them on with
 * hideSelf set also deactivates this object. Start makes raycasts hit trigger colliders globally.
 */
using UnityEngine;


[RequireComponent(typeof(Collider))]
public class ToggleVisibiltyBehavior : MonoBehaviour
{
    public GameObject[] m_Objects;
    public bool isVisible = false;
    public bool hideSelf = false;

    void Start()
    {
        Physics.queriesHitTriggers = true;
    }

    void Update()
    {

    }

    void OnMouseDown()
    {
        isVisible = !isVisible;

        foreach (GameObject o in m_Objects)
        {
            o.SetActive(isVisible);
        }

        if (isVisible && hideSelf)
        {
            this.gameObject.SetActive(false);
        }
    }
}
