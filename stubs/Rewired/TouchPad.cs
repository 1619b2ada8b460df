// Stand-in for Rewired's touch pad component (Rewired.ComponentControls.TouchPad): reports a touch going down, moving
// and going up. The start drives it through Engine.Drag. Written for this project from the calls its scripts make.
using System;
using UnityEngine;

namespace Rewired.ComponentControls
{
    public class TouchPad : MonoBehaviour
    {
        public event Action PressDownEvent;
        public event Action PressUpEvent;
        public event Action<Vector2> ValueChangedEvent;

        public Vector2 touchStartPosition { get; private set; }
        public Vector2 touchPosition { get; private set; }

        internal void Press(Vector2 position)
        {
            touchStartPosition = position;
            touchPosition = position;
            PressDownEvent?.Invoke();
        }

        /// <summary>Moves the touch; the pad's value is the offset from where the touch went down.</summary>
        internal void Move(Vector2 position)
        {
            touchPosition = position;
            ValueChangedEvent?.Invoke(touchPosition - touchStartPosition);
        }

        internal void Release()
        {
            PressUpEvent?.Invoke();
        }
    }
}
