/*
 * Pages a content strip of view-sized rooms horizontally, wrapping from the last room to the first
 * and back. Start resizes each content child to the view and records one snap position per child,
 * spaced one view width apart. OnBack and OnForward pick the neighbouring index, and
 * CheckAndMoveTo starts a coroutine that slides the content on fixed updates and raises the
 * move-end event when it arrives. If the unicorn is asleep at start, the content is placed
 * directly on the bedroom room.
 */
using Assets.Scripts.Unicorn;
using Assets.Scripts.Utils.Events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Home
{
    public class RoomsComponent : MonoBehaviour
    {
        [SerializeField] UnicornStatus _unicorn;
        [SerializeField] private GameEvent _moveEndEvent;
        [SerializeField] private RectTransform _content;
        [SerializeField] private RectTransform _startItem;
        /// <summary>
        /// Must be a valid index into the snap positions, which hold one entry per content child.
        /// </summary>
        [SerializeField] private int _bedroomIndex;
        [SerializeField] private float _animationDuration;
        private RectTransform _viewRect;
        private Bounds _viewBounds;
        /// <summary>
        /// Index of the room being shown or moved to. It is set when a move starts, not when the
        /// move ends.
        /// </summary>
        private int _snapPositionIndex;
        private List<RectTransform> _children;
        private WaitForFixedUpdate _waitForFixedUpdate = new WaitForFixedUpdate();
        private List<Vector2> _snapPositions;
        private float _animationStep;

        // Use this for initialization
        void Start()
        {
            _viewRect = transform as RectTransform;
            _children = new List<RectTransform>(transform.childCount);
            _snapPositions = new List<Vector2>(transform.childCount);
            RectTransform rt = transform as RectTransform;
            _viewBounds = new Bounds(rt.rect.center, rt.rect.size);
            CacheChildrenAndSnapPositions();
            CalculateAnimationStep();

            _snapPositionIndex = 0;
            if (_unicorn.IsAsleep)
            {
                // The content is moved by the negative of a snap position so that this room lands
                // in the view.
                _content.anchoredPosition = -_snapPositions[_bedroomIndex];
                _snapPositionIndex = _bedroomIndex;
            }
        }

        public void OnBack()
        {
            if (_snapPositionIndex > 0)
            {
                CheckAndMoveTo(_snapPositionIndex - 1);
            }
            else
            {
                CheckAndMoveTo(_snapPositions.Count - 1);
            }
        }

        public void OnForward()
        {
            if (_snapPositionIndex < _snapPositions.Count - 1)
            {
                CheckAndMoveTo(_snapPositionIndex + 1);
            }
            else
            {
                CheckAndMoveTo(0);
            }
        }

        /// <summary>
        /// A move asked for during another one replaces it, from where the content is now.
        /// </summary>
        void CheckAndMoveTo(int snapTo)
        {
            // Stopping all coroutines ends any slide in progress, which would otherwise keep
            // writing the position alongside the new one.
            StopAllCoroutines();
            _snapPositionIndex = snapTo;
            StartCoroutine(MoveContentTo(snapTo));
        }

        private void CalculateAnimationStep()
        {
            // Amount the interpolation factor grows per fixed step. For a 1000-wide view, a fixed
            // step of 0.02 and a duration of 1, each step adds 1000 * 0.02 / 1000 = 0.02.
            _animationStep = _viewBounds.size.x * Time.fixedDeltaTime / (_animationDuration * 1000.0f);
        }

        IEnumerator MoveContentTo(int snapTo)
        {
            Vector2 fromPosition = _content.anchoredPosition;
            Vector2 targetPosition = -_snapPositions[snapTo];
            // The starting factor depends on the content's current x offset. With the same
            // numbers, content at x = -1000 starts at t = 0, and content at x = 0 starts one step
            // in, at 0.02.
            float t = (_viewBounds.size.x + _content.anchoredPosition.x) * Time.fixedDeltaTime / (_animationDuration * 1000.0f);
            while (t <= 1f)
            {
                // The factor is advanced before the lerp, and the loop runs until it passes 1. The
                // assignment after the loop then places the content exactly on the target.
                t += _animationStep;
                _content.anchoredPosition = Vector3.Lerp(fromPosition, targetPosition, t);
                yield return _waitForFixedUpdate;
            }

            _content.anchoredPosition = targetPosition;
            _snapPositionIndex = snapTo;
            _moveEndEvent.Raise();
        }

        private void CacheChildrenAndSnapPositions()
        {
            _children.Clear();
            _snapPositions.Clear();
            // Each child is centre-anchored and resized to the view so that one room fills it.
            // Iterating _content.transform yields its direct children.
            foreach (RectTransform o in _content.transform)
            {
                o.anchorMin = new Vector2(0.5f, 0.5f);
                o.anchorMax = new Vector2(0.5f, 0.5f);
                o.sizeDelta = new Vector2(_viewBounds.size.x, _viewBounds.size.y);

                _children.Add(o);
            }

            // Snap positions start at the view centre and step right by one view width per further
            // child. A 1000-wide view centred at 0 with three children gives 0, 1000 and 2000.
            Vector2 snapPos = _viewBounds.center;
            _snapPositions.Add(snapPos);

            for (int index = 1; index < _content.transform.childCount; index++)
            {
                snapPos += new Vector2(_viewBounds.size.x, 0);
                _snapPositions.Add(snapPos);
            }
        }
    }
}
