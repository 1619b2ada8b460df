using System.Collections.Generic;
using UnityEngine;

namespace LSTools
{
    /// <summary>
    /// Starts a scene's modules in the order they are added and stops them in reverse.
    /// </summary>
    public abstract class ASceneManager : MonoBehaviour
    {
        private readonly List<AModule> m_Modules = new List<AModule>();
        private bool m_IsInitialized;

        public void Initialize()
        {
            if (!m_IsInitialized)
            {
                m_IsInitialized = true;
                HandleInitialization();
            }
        }

        /// <summary>
        /// Modules are stopped before HandleUninitialization runs.
        /// </summary>
        public void Uninitialize()
        {
            if (m_IsInitialized)
            {
                m_IsInitialized = false;

                for (int i = m_Modules.Count - 1; i >= 0; i--)
                {
                    AModule module = m_Modules[i];
                    if (module != null)
                    {
                        module.Uninitialize();
                    }
                }

                m_Modules.Clear();

                HandleUninitialization();
            }
        }

        protected abstract void HandleInitialization();

        protected abstract void HandleUninitialization();

        /// <summary>
        /// Initializes the module and keeps it; a missing one is skipped.
        /// </summary>
        protected void AddModule(AModule module)
        {
            if (module != null)
            {
                module.Initialize();
                m_Modules.Add(module);
            }
        }
    }
}
