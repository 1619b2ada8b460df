// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour, written for this project.
// Engine (UnityEngine.StandIn) sends the messages (Awake, OnEnable, Start, Update, ...) and resumes the coroutines.
using System.Collections;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;   // Awake was sent
        internal bool m_Live;     // OnEnable was sent and OnDisable not yet: enabled and active in the hierarchy
        internal bool m_Started;  // Start was sent

        internal override Object NameHolder => m_GameObject;
        internal virtual bool IsEnabled => true;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        internal override bool IsEnabled => m_Enabled;

        /// <summary>Enabling sends OnEnable (and Start before the next Update), disabling OnDisable, when active.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.Refresh(this);
            }
        }

        public bool isActiveAndEnabled => m_Live;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield, then once a frame after Update while it waits.
        /// Fails (null) on an object that is not active in the hierarchy, as in Unity.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy || m_Destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.s_Coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.s_Coroutines)
                if (c.m_Owner == this) c.Stop();
        }
    }
}
