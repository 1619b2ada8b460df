// Input and devices part of the engine stand-in (namespace UnityEngine.StandIn), replacing what the Unity player gets
// from the keyboard, mouse, gamepad and touch screen: the start calls these between frames. A press, key, scroll or
// axis value is seen during the next Engine.Frame() only. Written for this project.
using Rewired;
using Rewired.ComponentControls;
using UnityEngine.EventSystems;

namespace UnityEngine.StandIn
{
    public static partial class Engine
    {
        private static Player InputPlayer => ReInput.players.GetPlayer(0);

        /// <summary>Rewired action <paramref name="action"/> goes down (GetButtonDown / GetButtonRepeating) for the next frame.</summary>
        public static void PressButton(string action)
        {
            ReInput.controllers.SetLastActive(ControllerType.Keyboard);
            InputPlayer.m_ButtonsDown.Add(action);
        }

        /// <summary>Input.GetKeyDown(<paramref name="key"/>) is true for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            ReInput.controllers.SetLastActive(ControllerType.Keyboard);
            Input.keysDown.Add(key);
        }

        /// <summary>Input.mouseScrollDelta is (0, <paramref name="y"/>) for the next frame.</summary>
        public static void Scroll(float y)
        {
            ReInput.controllers.SetLastActive(ControllerType.Mouse);
            Input.mouseScrollDelta = new Vector2(0f, y);
        }

        /// <summary>Rewired axis <paramref name="action"/> reads <paramref name="value"/> for the next frame.</summary>
        public static void SetAxis(string action, float value)
        {
            ReInput.controllers.SetLastActive(ControllerType.Joystick);
            InputPlayer.m_Axes[action] = value;
        }

        /// <summary>The pointer enters <paramref name="go"/> and clicks it (an interactable Button raises onClick).</summary>
        public static void Click(GameObject go)
        {
            ReInput.controllers.SetLastActive(ControllerType.Mouse);
            PointerEventData data = new PointerEventData(EventSystem.current);
            EventSystem.Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            EventSystem.Execute<IPointerClickHandler>(go, h => h.OnPointerClick(data));
        }

        /// <summary>Navigation selects <paramref name="go"/> (ISelectHandler.OnSelect on its components).</summary>
        public static void Select(GameObject go)
        {
            ReInput.controllers.SetLastActive(ControllerType.Keyboard);
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(go);
        }

        /// <summary>Submits the selected object: its interactable Button raises onClick.</summary>
        public static void Submit()
        {
            ReInput.controllers.SetLastActive(ControllerType.Keyboard);
            EventSystem system = EventSystem.current;
            if (system != null)
                EventSystem.Execute<ISubmitHandler>(system.currentSelectedGameObject, h => h.OnSubmit(new BaseEventData(system)));
        }

        /// <summary>A finger goes down at the screen centre on the first active touch pad, moves by (x, y) and lifts.</summary>
        public static void Drag(float x, float y)
        {
            ReInput.controllers.SetLastActive(ControllerType.Custom);
            TouchPad pad = FindActive<TouchPad>();
            if (pad == null)
                return;

            Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
            ReInput.touch.touchCount = 1;
            pad.Press(start);
            pad.Move(start + new Vector2(x, y));
            pad.Release();
            ReInput.touch.touchCount = 0;
        }

        /// <summary>End of a frame: the one-frame Rewired input is over (Engine.Frame clears UnityEngine.Input itself).</summary>
        internal static void EndInputFrame()
        {
            InputPlayer.Clear();
        }

        /// <summary>Back to a fresh start: no input, keyboard last active with no delegates, nothing unlocked, no event system.</summary>
        internal static void ResetDevices()
        {
            EndInputFrame();
            ReInput.controllers.Reset();
            ReInput.touch.touchCount = 0;
            Social.Reset();
            EventSystem.current = null;
        }
    }
}
