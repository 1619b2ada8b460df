// Stand-in for the Rewired input plug-in (namespace Rewired): one player whose actions the start presses, the last active
// controller with its change delegates, and the touch count. Written for this project from the calls its scripts make.
using System.Collections.Generic;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Mouse,
        Joystick,
        Custom
    }

    public interface IControllerTemplate { }

    public interface IControllerTemplateAxis { }

    public delegate void ActiveControllerChangedDelegate(Controller controller);

    public class Controller
    {
        internal Controller(ControllerType type) { this.type = type; }

        public ControllerType type { get; }
    }

    /// <summary>Reads the actions the start set for the current frame (see Engine.PressButton / SetAxis).</summary>
    public class Player
    {
        internal readonly HashSet<string> m_ButtonsDown = new HashSet<string>();
        internal readonly Dictionary<string, float> m_Axes = new Dictionary<string, float>();

        public bool GetButtonDown(string actionName) => m_ButtonsDown.Contains(actionName);

        // A press lasts one frame, so it repeats only on the frame it goes down.
        public bool GetButtonRepeating(string actionName) => m_ButtonsDown.Contains(actionName);

        public float GetAxis(string actionName) => m_Axes.TryGetValue(actionName, out float value) ? value : 0f;

        public float GetAxisRaw(string actionName) => GetAxis(actionName);

        internal void Clear()
        {
            m_ButtonsDown.Clear();
            m_Axes.Clear();
        }
    }

    public static class ReInput
    {
        public static PlayerHelper players { get; } = new PlayerHelper();
        public static ControllerHelper controllers { get; } = new ControllerHelper();
        public static TouchInputHelper touch { get; } = new TouchInputHelper();

        public sealed class PlayerHelper
        {
            private readonly Player m_Player = new Player();

            public Player GetPlayer(int playerId) => m_Player;
        }

        public sealed class ControllerHelper
        {
            private readonly Dictionary<ControllerType, Controller> m_Controllers = new Dictionary<ControllerType, Controller>();
            private readonly List<ActiveControllerChangedDelegate> m_Delegates = new List<ActiveControllerChangedDelegate>();
            private Controller m_LastActive;

            internal ControllerHelper()
            {
                foreach (ControllerType type in System.Enum.GetValues(typeof(ControllerType)))
                    m_Controllers[type] = new Controller(type);
                m_LastActive = m_Controllers[ControllerType.Keyboard];
            }

            public Controller GetLastActiveController() => m_LastActive;

            public ControllerType GetLastActiveControllerType() => m_LastActive.type;

            public void AddLastActiveControllerChangedDelegate(ActiveControllerChangedDelegate d)
            {
                m_Delegates.Add(d);
            }

            public void RemoveLastActiveControllerChangedDelegate(ActiveControllerChangedDelegate d)
            {
                m_Delegates.Remove(d);
            }

            /// <summary>Makes the controller of this type the last active one; a change calls the delegates.</summary>
            internal void SetLastActive(ControllerType type)
            {
                if (m_LastActive.type == type)
                    return;

                m_LastActive = m_Controllers[type];
                foreach (ActiveControllerChangedDelegate d in m_Delegates.ToArray())
                    d(m_LastActive);
            }

            internal void Reset()
            {
                m_Delegates.Clear();
                m_LastActive = m_Controllers[ControllerType.Keyboard];
            }
        }

        public sealed class TouchInputHelper
        {
            public int touchCount { get; internal set; }
        }
    }
}
