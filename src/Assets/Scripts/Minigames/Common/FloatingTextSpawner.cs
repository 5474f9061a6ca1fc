/*
 * Shows short texts near this object's screen position that shrink for a set time, using a pool of
 * hidden copies of a template text. Start fills the pool and disables the copies one frame after
 * creating them. Spawn takes the oldest pooled copy, or makes a new one when the pool is empty,
 * then places and colours it. A coroutine shrinks it and then returns it to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Minigames.Common
{
    [Serializable]
    public class FloatingTextType
    {
        public string Type;
        public Color FaceColor;
        public Color OutlineColor;
    }

    public class FloatingTextSpawner : MonoBehaviour
    {
        [SerializeField] private Transform _parent;
        [SerializeField] private int _textsCachedOnStart = 4;
        [SerializeField] private TextMeshProUGUI _text;
        [SerializeField] private Vector2 _positionOffset;
        [SerializeField] private Vector2 _positionRandomization;
        [SerializeField] private float _shrinkDuration;
        [SerializeField] private List<FloatingTextType> _types;

        private List<TextMeshProUGUI> _pool;

        private void Start() => StartCoroutine(Init());

        protected IEnumerator Init()
        {
            _pool = new List<TextMeshProUGUI>(_textsCachedOnStart);

            var cached = new List<TextMeshProUGUI>(_textsCachedOnStart);
            // Capacity equals _textsCachedOnStart at this point, so that many copies are made;
            // they stay active for one frame before being disabled and pooled.
            for (var i = 0; i < _pool.Capacity; i++)
                cached.Add(Create());

            yield return null; // Text renders onDisable instead of onAwake

            foreach (var obj in cached)
                Dispose(obj);
        }

        public void Spawn(string text) => StartCoroutine(Spawn(text, transform.position, null));
        public void Spawn(string text, string type) => StartCoroutine(Spawn(text, transform.position, type));
        protected TextMeshProUGUI Create()
        {
            var obj = Instantiate(_text, _parent);
            obj.hideFlags = HideFlags.HideInHierarchy;
            return obj;
        }

        protected void Dispose(TextMeshProUGUI obj)
        {
            obj.transform.localScale = new Vector2(1, 1);
            obj.gameObject.SetActive(false);
            _pool.Add(obj);
        }

        private IEnumerator Spawn(string text, Vector2 position, string type)
        {
            TextMeshProUGUI obj;
            // Pooled texts are taken from the front and returned at the end, so reuse goes in
            // first-in, first-out order.
            if (_pool.Count > 0)
            {
                obj = _pool[0];
                _pool.RemoveAt(0);
            }
            else
            {
                obj = Instantiate(_text, _parent);
                obj.hideFlags = HideFlags.HideInHierarchy;
            }

            // The world position is the spawn point plus _positionOffset, shifted by up to plus or
            // minus _positionRandomization on each axis, then converted to screen space through
            // the main camera.
            obj.transform.position = Camera.main.WorldToScreenPoint(new Vector2(UnityEngine.Random.Range(position.x + _positionOffset.x - _positionRandomization.x, position.x + _positionOffset.x + _positionRandomization.x),
                UnityEngine.Random.Range(position.y + _positionOffset.y - _positionRandomization.y, position.y + _positionOffset.y + _positionRandomization.y)));
            obj.text = text;
            obj.gameObject.SetActive(true);

            // With no type or an unknown type the colours are left untouched, which for a reused
            // text are those from its last use.
            if (!string.IsNullOrEmpty(type))
            {
                foreach (var t in _types)
                {
                    if (t.Type == type)
                    {
                        obj.outlineColor = t.OutlineColor;
                        obj.faceColor = t.FaceColor;
                        break;
                    }
                }
            }

            var timer = _shrinkDuration;
            while (timer > 0)
            {
                // Scale drops by the frame time on every frame, so over _shrinkDuration seconds it
                // falls by about that much. A duration of 0.5 ends near scale 0.5, and Dispose
                // restores it to 1.
                obj.transform.localScale = new Vector2(obj.transform.localScale.x - Time.deltaTime, obj.transform.localScale.y - Time.deltaTime);
                timer -= Time.deltaTime;
                yield return null;
            }

            Dispose(obj);
        }
    }
}
