// Stand-in for Unity's UnityEngine.GameObject, written for this project.
// Holds its components (the Transform first) and its own active flag; activity in the hierarchy follows the parents.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_KeepOnLoad;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            m_Name = name;
            Engine.s_GameObjects.Add(this);
            m_Transform = (Transform)Attach(typeof(Transform));
        }

        public Transform transform => m_Transform;
        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.gameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        /// <summary>Sets the own active flag; components that become active get Awake/OnEnable, inactive ones OnDisable.</summary>
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.Refresh(this);
        }

        #region Components

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds a new component (Awake and OnEnable run at once when the object is active).
        /// Adding a RectTransform replaces the Transform, keeping parent, children and local values.</summary>
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(m_Transform)) return m_Transform;
                Transform old = m_Transform;
                var rect = (Transform)Attach(componentType);
                m_Components.Remove(rect);
                m_Components[0] = rect;
                rect.ReplaceTransform(old);
                m_Transform = rect;
                old.m_Destroyed = true;
                return rect;
            }
            Component c = Attach(componentType);
            Engine.Refresh(c);
            return c;
        }

        Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.s_Components.Add(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();

        #endregion
    }
}
