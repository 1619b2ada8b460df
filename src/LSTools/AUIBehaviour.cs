using UnityEngine;

namespace LSTools
{
    /// <summary>
    /// UI element shown and hidden through its CanvasGroup. Show makes it visible at once and
    /// fades the group in; Hide fades the group out and the element stays visible until the fade
    /// ends, when its object is deactivated and OnHidden is raised.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public abstract class AUIBehaviour : CachedMonoBehaviour
    {
        public readonly AEvent<AUIBehaviour> OnHidden = new AEvent<AUIBehaviour>();

        [SerializeField] protected CanvasGroup m_Group;

        public bool IsVisible { get; private set; }

        private const float FADE_DURATION = 0.2f;
        private bool m_IsFading;
        private float m_TargetAlpha;

        #region Unity Runtime

        protected virtual void Awake()
        {
            FindReferences();
        }

        protected virtual void Update()
        {
            if (m_IsFading)
            {
                m_Group.alpha = Mathf.MoveTowards(m_Group.alpha, m_TargetAlpha, Time.deltaTime / FADE_DURATION);
                if (m_Group.alpha == m_TargetAlpha)
                {
                    EndFade();
                }
            }
        }

        #endregion Unity Runtime

        #region Public Methods

        /// <summary>
        /// With inheritParent false the group ignores the alpha of the groups above it.
        /// </summary>
        public void Show(bool instantly, bool inheritParent = false)
        {
            IsVisible = true;
            StartFade(1, instantly, inheritParent);

            gameObject.SetActive(true);
            HandleShow();
        }

        /// <summary>
        /// An element whose object is not active in the hierarchy hides at once, as it gets no
        /// Update to fade in.
        /// </summary>
        public void Hide(bool instantly, bool inheritParent = false)
        {
            HandleHide();
            StartFade(0, instantly || !gameObject.activeInHierarchy, inheritParent);
        }

        #endregion Public Methods

        #region Protected Methods

        protected virtual void HandleShow()
        { }

        protected virtual void HandleHide()
        { }

        protected virtual void FindReferences()
        {
            if (m_Group == null)
            {
                m_Group = GetComponent<CanvasGroup>();
            }
        }

        #endregion Protected Methods

        #region Private Methods

        private void StartFade(float targetAlpha, bool instantly, bool inheritParent)
        {
            // Show and Hide may come before Awake, while the object is still inactive.
            if (m_Group == null)
            {
                FindReferences();
            }

            m_Group.ignoreParentGroups = !inheritParent;
            m_TargetAlpha = targetAlpha;
            m_IsFading = true;

            if (instantly)
            {
                m_Group.alpha = targetAlpha;
                EndFade();
            }
        }

        private void EndFade()
        {
            m_IsFading = false;

            if (m_TargetAlpha == 0)
            {
                IsVisible = false;
                gameObject.SetActive(false);
                OnHidden.Invoke(this);
            }
        }

        #endregion Private Methods
    }
}
