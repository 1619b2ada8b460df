namespace LSTools
{
    /// <summary>
    /// Panel owned by a UI manager, which initializes it when it is added.
    /// </summary>
    public abstract class AUIPanel : AUIBehaviour
    {
        /// <summary>
        /// Whether Initialize shows the panel or hides it.
        /// </summary>
        protected virtual bool m_InitializeVisible => true;

        public virtual void Initialize()
        {
            if (m_InitializeVisible)
            {
                Show(true);
            }
            else
            {
                Hide(true);
            }
        }

        public virtual void Uninitialize()
        { }
    }
}
