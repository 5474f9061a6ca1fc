using System;
using Assets.Scripts.Common.Audio;
using Assets.Scripts.Utils.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// What the scene files would hold, written as code: helpers the scene builders use to place
    /// objects, add components with their serialized values, and wire buttons.
    /// </summary>
    public static class Build
    {
        /// <summary>A plain object at a local position under a parent.</summary>
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>A UI object: a RectTransform of the given size at a local position.</summary>
        public static GameObject UI(string name, Transform parent, float x, float y, float width = 1, float height = 1)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            var rect = (RectTransform)go.transform;
            rect.anchoredPosition = new Vector2(x, y);
            rect.sizeDelta = new Vector2(width, height);
            return go;
        }

        public static T Add<T>(this GameObject go, Action<T> values = null) where T : Component
        {
            var c = go.AddComponent<T>();
            values?.Invoke(c);
            return c;
        }

        public static Image Image(GameObject go, string sprite = null, bool raycastTarget = true) =>
            go.Add<Image>(i =>
            {
                i.sprite = sprite == null ? null : new Sprite(sprite);
                i.raycastTarget = raycastTarget;
            });

        public static Text Text(GameObject go, string text) => go.Add<Text>(t => t.text = text);

        /// <summary>A button whose inspector-saved click calls the action.</summary>
        public static Button Button(GameObject go, UnityAction onClick)
        {
            if (!go.GetComponent<Image>()) Image(go);
            var button = go.Add<Button>();
            if (onClick != null) button.onClick.AddPersistentListener(onClick);
            return button;
        }

        /// <summary>A button that also plays the button sound.</summary>
        public static Button SoundButton(GameAssets assets, GameObject go, UnityAction onClick)
        {
            var button = Button(go, onClick);
            button.onClick.AddPersistentListener(assets.ButtonClick.Play);
            return button;
        }

        /// <summary>A sound button with a text label, laid out in its parent's units.</summary>
        public static GameObject LabelButton(GameAssets assets, string name, Transform parent, float x, float y, string label, UnityAction onClick, float width = 200, float height = 80)
        {
            var button = UI(name, parent, x, y, width, height);
            SoundButton(assets, button, onClick);
            Text(UI("Label", button.transform, 0, 0, width, height), label).raycastTarget = false;
            return button;
        }

        /// <summary>A listener entry: the event and the inspector-saved calls it makes.</summary>
        public static EventAndResponse Response(GameEvent gameEvent, params UnityAction[] calls) =>
            new EventAndResponse { gameEvent = gameEvent, response = Calls(calls) };

        public static UnityEvent Calls(params UnityAction[] calls)
        {
            var unityEvent = new UnityEvent();
            foreach (var call in calls) unityEvent.AddPersistentListener(call);
            return unityEvent;
        }

        public static Camera Camera(float x = 0, float y = 0, float size = 5f)
        {
            var go = Obj("Main Camera", null, x, y);
            go.tag = "MainCamera";
            go.transform.position = new Vector3(x, y, -10);
            return go.Add<Camera>(c => c.orthographicSize = size);
        }

        /// <summary>The EventSystem, its drag threshold adapted to the screen's density.</summary>
        public static void EventSystem()
        {
            var events = Obj("EventSystem").Add<UnityEngine.EventSystems.EventSystem>();
            events.gameObject.Add<Assets.Scripts.Utils.AdaptiveEventSystemDragThreshold>(a => a.Set("_eventSystem", events));
        }

        /// <summary>The AudioManager with its music and sound sources.</summary>
        public static AudioManager Audio()
        {
            var go = Obj("AudioManager");
            var music = Obj("Music", go.transform).Add<AudioSource>();
            var sound = Obj("Sound", go.transform).Add<AudioSource>();
            return go.Add<AudioManager>(a => a.Set("_music", music).Set("_sound", sound));
        }
    }
}
