using System.Collections.Generic;

namespace LSTools
{
    /// <summary>
    /// Module that initializes its panels as they are added and uninitializes them with itself.
    /// </summary>
    public abstract class AUIManager : AModule
    {
        protected readonly AEventBinder m_Binder = new AEventBinder();

        private readonly List<AUIPanel> m_Panels = new List<AUIPanel>();

        protected override void HandleUninitialization()
        {
            for (int i = m_Panels.Count - 1; i >= 0; i--)
            {
                if (m_Panels[i] != null)
                {
                    m_Panels[i].Uninitialize();
                }
            }

            m_Panels.Clear();
            m_Binder.Unbind();
        }

        /// <summary>
        /// Initializes the panel and keeps it; a missing one is skipped.
        /// </summary>
        protected void AddPanel(AUIPanel panel)
        {
            if (panel != null)
            {
                panel.Initialize();
                m_Panels.Add(panel);
            }
        }
    }
}
