// Stand-ins for Unity's UI (Canvas, Graphic, Image, Text, Button, Slider, layout groups), the
// EventSystem's raycast and drag interfaces, and UnityEvent with the persistent calls an inspector
// saves. UI objects sit in world space: a graphic covers its RectTransform's size around its
// position. The host clicks buttons and drags UI objects through the Host methods at the end. Not
// Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<UnityAction> m_PersistentCalls = new List<UnityAction>();
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public int GetPersistentEventCount() => m_PersistentCalls.Count;

        /// <summary>Host side: a call the inspector would have saved on this event.</summary>
        public void AddPersistentListener(UnityAction call) => m_PersistentCalls.Add(call);

        protected void AddCall(UnityAction call) => _listeners.Add(call);
        protected void RemoveCall(UnityAction call) => _listeners.Remove(call);

        protected void InvokeCalls()
        {
            foreach (var call in m_PersistentCalls.Concat(_listeners).ToList()) call();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke() => InvokeCalls();
    }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    /// <summary>
    /// A canvas in world space unless the host sets another mode; under a ScreenSpaceOverlay
    /// canvas, positions are screen pixels, as in Unity.
    /// </summary>
    public class Canvas : Behaviour
    {
        [field: SerializeField] public RenderMode renderMode { get; set; } = RenderMode.WorldSpace;
        [field: SerializeField] public int sortingOrder { get; set; }
    }

    public static partial class Host
    {
        /// <summary>The topmost active raycast target under a screen point.</summary>
        public static GameObject UITargetAt(Vector2 screen)
        {
            var results = new List<RaycastResult>();
            EventSystem.RaycastAt(screen, results);
            return results.Count > 0 ? results[0].gameObject : null;
        }

        private static T InParents<T>(GameObject go) where T : Component
        {
            for (var t = go ? go.transform : null; t != null; t = t.parent)
            {
                var c = t.GetComponent<T>();
                if (c) return c;
            }
            return null;
        }

        /// <summary>Clicks the Button of a named, active object, as a tap on it would.</summary>
        public static bool Press(string name) => Press(Find(name));

        /// <summary>Clicks the Button of an active object, as a tap on it would.</summary>
        public static bool Press(GameObject go)
        {
            var button = go?.GetComponent<Button>();
            if (!button || !button.isActiveAndEnabled || !button.interactable) return false;
            Catch(button.onClick.Invoke);
            return true;
        }

        /// <summary>A mouse click (or a touch, which Unity also reports as the mouse) at a world point.</summary>
        public static void Click(Vector2 world, bool touch = false)
        {
            var screen = Camera.main.WorldToScreenPoint(world);
            Input.SetMouse(screen, true);
            if (touch) Input.SetTouch(screen, TouchPhase.Began);
            Frame(FrameTime);
            Input.SetMouse(screen, false);
            if (touch) Input.SetTouch(screen, TouchPhase.Ended);
            var button = InParents<Button>(UITargetAt(screen));
            Frame(FrameTime);
            if (button && button.interactable) Catch(button.onClick.Invoke);
        }

        /// <summary>A touch that moves from one world point to another in a few frames.</summary>
        public static void Swipe(Vector2 from, Vector2 to, int steps = 5)
        {
            var a = Camera.main.WorldToScreenPoint(from);
            var b = Camera.main.WorldToScreenPoint(to);
            Input.SetMouse(a, true);
            Input.SetTouch(a, TouchPhase.Began);
            Frame(FrameTime);
            for (int i = 1; i <= steps; i++)
            {
                var p = Vector3.Lerp(a, b, (float)i / steps);
                Input.SetMouse(p);
                Input.SetTouch(p, i == steps ? TouchPhase.Ended : TouchPhase.Moved);
                if (i == steps) Input.SetMouse(p, false);
                Frame(FrameTime);
            }
        }

        /// <summary>Drags a UI object to a world point and drops it there.</summary>
        public static void Drag(GameObject target, Vector2 to, int steps = 5)
        {
            var a = Camera.main.WorldToScreenPoint(target.transform.position);
            var b = Camera.main.WorldToScreenPoint(to);
            var data = new PointerEventData(EventSystem.current) { position = a };
            Input.SetMouse(a, true);
            Frame(FrameTime);
            foreach (var h in target.GetComponents<IBeginDragHandler>()) Catch(() => h.OnBeginDrag(data));
            for (int i = 1; i <= steps; i++)
            {
                var p = Vector3.Lerp(a, b, (float)i / steps);
                Input.SetMouse(p);
                data.position = p;
                foreach (var h in target.GetComponents<IDragHandler>()) Catch(() => h.OnDrag(data));
                Frame(FrameTime);
            }
            Input.SetMouse(b, false);
            data.pointerCurrentRaycast = new RaycastResult { gameObject = UITargetAt(b) };
            foreach (var h in target.GetComponents<IEndDragHandler>()) Catch(() => h.OnEndDrag(data));
            Frame(FrameTime);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current => Host.LiveComponents().OfType<EventSystem>().FirstOrDefault(e => e.isActiveAndEnabled);

        [field: SerializeField] public int pixelDragThreshold { get; set; } = 10;

        private GameObject _hovered;

        /// <summary>The pointer entering or leaving a UI object reaches its handlers and its parents'.</summary>
        private void Update()
        {
            var hovered = Host.UITargetAt(Input.mousePosition);
            if (hovered == _hovered) return;
            foreach (var h in Handlers<IPointerExitHandler>(_hovered)) Host.Catch(() => h.OnPointerExit(new PointerEventData(this)));
            _hovered = hovered;
            foreach (var h in Handlers<IPointerEnterHandler>(hovered)) Host.Catch(() => h.OnPointerEnter(new PointerEventData(this)));
        }

        private static List<T> Handlers<T>(GameObject go)
        {
            var handlers = new List<T>();
            for (var t = go ? go.transform : null; t != null; t = t.parent) handlers.AddRange(t.GetComponents<T>());
            return handlers;
        }

        /// <summary>Every active raycast target under the pointer, topmost first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => RaycastAt(eventData.position, raycastResults);

        internal static void RaycastAt(Vector2 screen, List<RaycastResult> results)
        {
            results.Clear();
            if (!Camera.main) return;
            Vector2 world = Camera.main.ScreenToWorldPoint(screen);
            var hits = new List<GameObject>();
            foreach (var root in Host.Roots().OrderBy(r => r.GetComponent<Canvas>()?.sortingOrder ?? 0)) Collect(root.transform, world, hits);
            results.AddRange(Enumerable.Reverse(hits).Select(go => new RaycastResult { gameObject = go }));
        }

        private static void Collect(Transform t, Vector2 world, List<GameObject> hits)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var g = t.GetComponent<Graphic>();
            if (g && g.enabled && g.raycastTarget && t is RectTransform r)
            {
                var size = Vector3.Scale(r.sizeDelta, r.lossyScale);
                var center = r.position + new Vector3((0.5f - r.pivot.x) * size.x, (0.5f - r.pivot.y) * size.y);
                if (new Bounds(center, new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y))).Contains(world)) hits.Add(t.gameObject);
            }
            foreach (Transform child in t) Collect(child, world, hits);
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public bool raycastTarget { get; set; } = true;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public bool preserveAspect { get; set; }
    }

    public class Text : MaskableGraphic
    {
        [field: SerializeField] public string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    /// <summary>
    /// Lays the active children out once a frame, after the scripts' Update: a column from the top
    /// (or a row from the left) of this RectTransform, each child its own size apart plus spacing.
    /// </summary>
    public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour
    {
        [field: SerializeField] public float spacing { get; set; }

        protected abstract bool Vertical { get; }

        private void LateUpdate()
        {
            var size = ((RectTransform)transform).sizeDelta;
            var at = Vertical ? size.y / 2 : -size.x / 2;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf || !(child is RectTransform r)) continue;
                var extent = Vertical ? r.sizeDelta.y : r.sizeDelta.x;
                at += Vertical ? -extent / 2 : extent / 2;
                r.anchoredPosition = Vertical ? new Vector2(0, at) : new Vector2(at, 0);
                at += Vertical ? -extent / 2 - spacing : extent / 2 + spacing;
            }
        }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override bool Vertical => true;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override bool Vertical => false;
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_Value;

        [field: SerializeField] public float minValue { get; set; }
        [field: SerializeField] public float maxValue { get; set; } = 1f;

        public float value
        {
            get => m_Value;
            set => m_Value = Mathf.Clamp(value, minValue, maxValue);
        }
    }
}
