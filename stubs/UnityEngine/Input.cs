// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity engine): the touch screen and keys as
// the host sets them (EngineHost.SetTouch/PressKey): one finger (fingerId 0), which also drives the mouse, as
// Unity's simulateMouseWithTouches does. A touch set by the host stays down (Stationary) until it is Ended.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    /// <summary>
    /// Unity's Touch also has tapCount, pressure, radius, rawPosition and deltaTime; this stub has
    /// only these, and fingerId is always 0.
    /// </summary>
    public struct Touch
    {
        public int fingerId => 0;   // the one finger
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Unity's key codes (as Unity numbers them); Escape is the device's back key.
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static Touch? hostTouch;
        static Touch[] frameTouches = new Touch[0];
        static Vector3 mouse;
        static bool mouseHeld, mouseDown, mouseUp;
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static int touchCount => frameTouches.Length;
        public static Touch[] touches => (Touch[])frameTouches.Clone();
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= frameTouches.Length) throw new ArgumentException("Index out of bounds.");
            return frameTouches[index];
        }

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void SetTouch(TouchPhase phase, Vector2 position)
        {
            Vector2 delta = hostTouch.HasValue && phase == TouchPhase.Moved ? position - hostTouch.Value.position : Vector2.zero;
            hostTouch = new Touch { position = position, deltaPosition = delta, phase = phase };
        }

        internal static void ClearTouches() => hostTouch = null;

        internal static void PressKey(KeyCode key) => pressed.Add(key);

        // What the host set becomes this frame's input; afterwards a lifted finger is gone and a held one
        // is Stationary; a pressed key is down for one frame.
        internal static void BeginFrame()
        {
            frameTouches = hostTouch.HasValue ? new[] { hostTouch.Value } : new Touch[0];
            if (hostTouch.HasValue)
            {
                Touch t = hostTouch.Value;
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                hostTouch = frameTouches[0].phase == TouchPhase.Ended || frameTouches[0].phase == TouchPhase.Canceled ? null : t;
            }
            mouseDown = mouseUp = false;
            if (frameTouches.Length > 0)
            {
                Touch t = frameTouches[0];
                mouse = new Vector3(t.position.x, t.position.y, 0f);
                mouseDown = t.phase == TouchPhase.Began;
                mouseUp = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
                mouseHeld = !mouseUp;
            }
            else
            {
                mouseUp = mouseHeld;
                mouseHeld = false;
            }
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            hostTouch = null;
            frameTouches = new Touch[0];
            mouse = Vector3.zero;
            mouseHeld = mouseDown = mouseUp = false;
            pressed.Clear(); down.Clear();
        }
    }
}
