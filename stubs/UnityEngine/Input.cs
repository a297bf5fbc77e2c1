// Stands in for UnityEngine.Input: keys, mouse button, mouse position and touches the host sets for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32,
        A = 97,
        E = 101,
        F = 102,
        R = 114,
        T = 116
    }

    public enum TouchPhase
    {
        /// <summary>
        /// Only Began exists here, while Unity's TouchPhase also has Moved, Stationary, Ended and
        /// Canceled.
        /// </summary>
        Began
    }

    public struct Touch
    {
        /// <summary>
        /// Only position and phase here, while Unity's Touch also carries fingerId, deltaPosition,
        /// tapCount and more.
        /// </summary>
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> PendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        static readonly List<UnityEngine.Touch> PendingTouches = new List<UnityEngine.Touch>();
        static readonly List<UnityEngine.Touch> Touches = new List<UnityEngine.Touch>();
        static bool _mouseUp, _pendingMouseUp;

        /// <summary>
        /// Set only from the newest touch and held after it, unlike Unity, where it follows the
        /// pointer.
        /// </summary>
        public static Vector3 mousePosition { get; private set; }

        // Not Unity API: a key press for the next frame.
        public static void Press(KeyCode key)
        {
            PendingKeys.Add(key);
        }

        // Not Unity API: a touch (and a left mouse click) at screen pixels for the next frame;
        // the button comes up the frame after.
        public static void Touch(float x, float y)
        {
            PendingTouches.Add(new UnityEngine.Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Keys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Touches.Count > 0;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && _mouseUp;
        }

        public static int touchCount
        {
            get { return Touches.Count; }
        }

        public static UnityEngine.Touch GetTouch(int index)
        {
            return Touches[index];
        }

        internal static void BeginFrame()
        {
            _mouseUp = _pendingMouseUp;
            _pendingMouseUp = false;
            Keys.UnionWith(PendingKeys);
            PendingKeys.Clear();
            Touches.AddRange(PendingTouches);
            PendingTouches.Clear();
            if (Touches.Count > 0)
            {
                Vector2 p = Touches[Touches.Count - 1].position;
                mousePosition = new Vector3(p.x, p.y, 0f);
            }
        }

        internal static void EndFrame()
        {
            _pendingMouseUp = Touches.Count > 0;
            Keys.Clear();
            Touches.Clear();
        }

        internal static void Reset()
        {
            PendingKeys.Clear();
            PendingTouches.Clear();
            EndFrame();
            _pendingMouseUp = _mouseUp = false;
            mousePosition = default(Vector3);
        }
    }
}
