using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace LSTools
{
    /// <summary>
    /// Button that raises its events for a click on its Button, the pointer entering it and its
    /// selection.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class UIButton : AUIBehaviour,
                            IPointerEnterHandler, ISelectHandler
    {
        // Events
        public readonly AEvent OnClicked = new AEvent();
        public readonly AEvent<UIButton> OnEnter = new AEvent<UIButton>();
        public readonly AEvent<UIButton> OnSelected = new AEvent<UIButton>();

        // References
        [SerializeField] protected Button m_Button;

        protected override void Awake()
        {
            base.Awake();

            if (m_Button != null)
            {
                m_Button.onClick.AddListener(HandleButtonClicked);
            }
        }

        public void SetInteractable(bool set)
        {
            // May be called before Awake, while the button's panel is still inactive.
            if (m_Button == null)
            {
                FindReferences();
            }

            m_Button.interactable = set;
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            OnEnter.Invoke(this);
        }

        public void OnSelect(BaseEventData eventData)
        {
            OnSelected.Invoke(this);
        }

        private void HandleButtonClicked()
        {
            OnClicked.Invoke();
        }

        protected override void FindReferences()
        {
            base.FindReferences();

            if (m_Button == null)
            {
                m_Button = GetComponent<Button>();
            }
        }
    }
}
