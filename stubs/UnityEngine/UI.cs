// Stand-in for Unity's uGUI pieces (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events,
// UnityEngine.SceneManagement): they hold what the scripts set; there is no UI raycasting.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        /// <summary>
        /// Always null here, and both IsPointerOverGameObject overloads always return false,
        /// whereas Unity reports the selection and pointers over UI.
        /// </summary>
        public GameObject currentSelectedGameObject { get { return null; } }

        void OnEnable() { current = this; }

        public bool IsPointerOverGameObject() { return false; }
        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> m_calls = new List<Action<T0>>();
        public void AddListener(Action<T0> call) { m_calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (Action<T0> c in m_calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
