// Stand-in for Unity's UnityEngine.EventSystems (uGUI event system): the selection the UI navigation works on and
// the handler interfaces that UI components implement. Written for this project from the calls its scripts make.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 delta { get; set; }
    }

    /// <summary>Holds the selected object; the last one enabled becomes <see cref="current"/>.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        [NonSerialized] private GameObject m_CurrentSelected;
        [NonSerialized] private bool m_SelectionGuard;

        public GameObject currentSelectedGameObject => m_CurrentSelected;

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (ReferenceEquals(current, this)) current = null;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            // A handler that selects again while the selection changes is ignored, as in Unity.
            if (m_SelectionGuard || selected == m_CurrentSelected)
                return;

            m_SelectionGuard = true;
            BaseEventData data = new BaseEventData(this);
            Execute<IDeselectHandler>(m_CurrentSelected, h => h.OnDeselect(data));
            m_CurrentSelected = selected;
            Execute<ISelectHandler>(m_CurrentSelected, h => h.OnSelect(data));
            m_SelectionGuard = false;
        }

        /// <summary>Calls <paramref name="call"/> on every active and enabled component of <paramref name="target"/> that implements T.</summary>
        internal static void Execute<T>(GameObject target, Action<T> call) where T : class, IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
                return;

            List<T> handlers = new List<T>();
            foreach (Component component in target.GetComponents<Component>())
            {
                if (component is T handler && (!(component is Behaviour behaviour) || behaviour.isActiveAndEnabled))
                    handlers.Add(handler);
            }

            foreach (T handler in handlers)
                call(handler);
        }
    }
}
