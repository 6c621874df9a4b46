using UnityEngine;
using QuaveRia;

namespace QuaveRia.UnityHelper
{
    public class BasicActionBehavior : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }

        //OnGUI is called for rendering and handling GUI events.
        //This function can be called multiple times per frame (one call per event).
        void OnGUI()
        {
            // Draws a button every GUI event, but its click result is never used.
            GUILayout.Button("<size=30>Coucou</size>");
        }
    }

}
