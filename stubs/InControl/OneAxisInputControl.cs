// Stand-in for InControl's OneAxisInputControl: a value read once per engine frame, with IsPressed and WasPressed.
using UnityEngine;

namespace InControl
{
    public abstract class OneAxisInputControl
    {
        // A value at least this far from 0 counts as pressed.
        internal const float PressThreshold = 0.5f;

        private int _frame = -1;
        private float _value;
        private bool _pressed;
        private bool _lastPressed;

        public float Value
        {
            get { Refresh(); return _value; }
        }

        public bool IsPressed
        {
            get { Refresh(); return _pressed; }
        }

        // Pressed this frame and not in the frame before.
        public bool WasPressed
        {
            get { Refresh(); return _pressed && !_lastPressed; }
        }

        protected abstract float ReadValue();

        // Reads the input once per Engine.Frame, so every caller in a frame sees the same state.
        internal void Refresh()
        {
            if (_frame == Engine.Frame)
            {
                return;
            }
            bool wasPressed = _pressed;
            _value = ReadValue();
            _pressed = Mathf.Abs(_value) >= PressThreshold;
            // A control held when its action set is made (a button kept down across a scene load) is no new press.
            _lastPressed = _frame < 0 ? _pressed : wasPressed;
            _frame = Engine.Frame;
        }
    }
}
