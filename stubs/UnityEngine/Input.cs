// Stand-in for Unity's Input (state set by the host for each frame) and the orthographic Camera
// that turns screen pixels into world points and back. Written for this project; not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly bool[] _held = new bool[3], _down = new bool[3], _up = new bool[3];
        private static readonly HashSet<KeyCode> _keysUp = new HashSet<KeyCode>();
        private static float _horizontal;

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get; private set; } = new Touch[0];

        public static bool GetMouseButton(int button) => _held[button];
        public static bool GetMouseButtonDown(int button) => _down[button];
        public static bool GetMouseButtonUp(int button) => _up[button];
        public static bool GetKeyUp(KeyCode key) => _keysUp.Contains(key);
        /// <summary>
        /// Any axis name other than "Horizontal" gives 0 here, where Unity throws for an axis that
        /// is not set up; the value is exactly what SetAxis last stored.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? _horizontal : 0f;

        // ---- host side ----

        /// <summary>Moves the pointer (screen pixels); pressed and released hold for the next frame.</summary>
        public static void SetMouse(Vector3 screen, bool? pressed = null)
        {
            mousePosition = screen;
            if (pressed == true && !_held[0]) _down[0] = true;
            if (pressed == false && _held[0]) _up[0] = true;
            if (pressed.HasValue) _held[0] = pressed.Value;
        }

        public static void SetTouch(Vector2 screen, TouchPhase phase) => touches = new[] { new Touch { position = screen, phase = phase } };

        public static void ReleaseKey(KeyCode key) => _keysUp.Add(key);

        public static void SetAxis(float horizontal) => _horizontal = horizontal;

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) _down[i] = _up[i] = false;
            _keysUp.Clear();
            touches = touches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => new Touch { position = t.position, phase = TouchPhase.Stationary }).ToArray();
        }

        internal static void Clear()
        {
            EndFrame();
            for (int i = 0; i < 3; i++) _held[i] = false;
            touches = new Touch[0];
            mousePosition = Vector3.zero;
            _horizontal = 0;
        }
    }

    public class Camera : Behaviour
    {
        [field: SerializeField] public bool orthographic { get; set; } = true;
        [field: SerializeField] public float orthographicSize { get; set; } = 5f;

        public static Camera main => Host.LiveComponents().OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        private float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        /// <summary>
        /// Maths here always treat the camera as unrotated and orthographic: the orthographic flag
        /// and the transform's rotation are ignored, where Unity projects by perspective when
        /// orthographic is false.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * UnitsPerPixel, c.y + (position.y - Screen.height / 2f) * UnitsPerPixel, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var c = transform.position;
            return new Vector3((position.x - c.x) / UnitsPerPixel + Screen.width / 2f, (position.y - c.y) / UnitsPerPixel + Screen.height / 2f, position.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) =>
            ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));

        public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
    }
}
