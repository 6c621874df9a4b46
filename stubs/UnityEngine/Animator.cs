// Stand-in for Unity's Animator (UnityEngine), without a controller asset: Play sets the current
// state, whose normalized time grows by speed x deltaTime (a state lasts 1 s); a set trigger is
// consumed in the next frame and plays the state of the same name, which after 1 s goes back to
// the first state played.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int shortNameHash;
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();
        [SerializeField] int m_state, m_first;
        [SerializeField] float m_time;
        [SerializeField] bool m_fromTrigger, m_hasFirst;
        readonly List<string> m_triggers = new List<string>();
        public float speed = 1;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                s_names[h] = name;
                return h;
            }
        }

        /// <summary>The state name of a hash (host: for printing).</summary>
        public static string NameOf(int hash)
        {
            string n;
            return s_names.TryGetValue(hash, out n) ? n : hash.ToString();
        }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, 0); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (!m_hasFirst) { m_first = stateNameHash; m_hasFirst = true; }
            m_state = stateNameHash;
            m_time = normalizedTime;
            m_fromTrigger = false;
        }

        public void SetTrigger(string name) { if (!m_triggers.Contains(name)) m_triggers.Add(name); }
        public void ResetTrigger(string name) { m_triggers.Remove(name); }
        public bool GetBool(string name) { return m_triggers.Contains(name); }
        public IList<string> triggers { get { return m_triggers.AsReadOnly(); } }
        public bool IsInTransition(int layerIndex) { return false; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { shortNameHash = m_state, normalizedTime = m_time };
        }

        internal void Step(float deltaTime)
        {
            if (m_triggers.Count > 0)
            {
                string t = m_triggers[0];
                m_triggers.RemoveAt(0);
                Play(t);
                m_fromTrigger = true;
                return;
            }
            m_time += speed * deltaTime;
            if (m_fromTrigger && m_time >= 1) Play(m_first, -1, 0);
        }
    }
}
