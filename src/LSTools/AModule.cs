namespace LSTools
{
    /// <summary>
    /// Part of a scene that its scene manager starts and stops. Initialize and Uninitialize each
    /// run their handler once until the other one is called.
    /// </summary>
    public abstract class AModule : CachedMonoBehaviour
    {
        private bool m_IsInitialized;

        public void Initialize()
        {
            if (!m_IsInitialized)
            {
                m_IsInitialized = true;
                HandleInitialization();
            }
        }

        public void Uninitialize()
        {
            if (m_IsInitialized)
            {
                m_IsInitialized = false;
                HandleUninitialization();
            }
        }

        protected virtual void HandleInitialization()
        { }

        protected virtual void HandleUninitialization()
        { }
    }
}
