using UnityEngine;

namespace LSTools
{
    /// <summary>
    /// Behaviour with one instance, found or created on first use and kept across scene loads.
    /// A destroyed instance is replaced by a new one on the next use.
    /// </summary>
    public abstract class ASISingleton<T> : MonoBehaviour where T : ASISingleton<T>
    {
        private static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = FindObjectOfType<T>();
                    if (s_Instance == null)
                    {
                        s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }

                    DontDestroyOnLoad(s_Instance.gameObject);
                }

                return s_Instance;
            }
        }

        public static T ASI => Instance;
    }
}
