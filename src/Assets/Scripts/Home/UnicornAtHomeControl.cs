/*
 * Drives the home unicorn's animator. Public methods set triggers and bools for handling the
 * sponge and food, moving, sleeping and waking. Mouse callbacks on the unicorn set a click trigger
 * and track a swipe, which Update turns into the "mouseOver" bool. At start it refreshes the dirt
 * overlay from hygiene and fires "wasSleeping" if the unicorn is asleep.
 */
using Assets.Scripts.Unicorn;
using Assets.Scripts.Unicorn.Apparel.Equipment;
using Assets.Scripts.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


namespace Assets.Scripts.Home
{
    public class UnicornAtHomeControl : MonoBehaviour
    {
        [SerializeField] private UnicornMeshController _unicornMeshController;
        [SerializeField] private UnicornStatus _status;
        [SerializeField] private float _mouseOverCooldownInSeconds;
        [SerializeField] private Animator _animator;
        /// <summary>
        /// Set once the left button is held over the unicorn outside UI, and cleared when the
        /// pointer leaves it.
        /// </summary>
        private bool _swipeOverUnicorn;
        private Vector3 _lastMousePosition;
        public UnicornStatus Status { get { return _status; } }

        // Use this for initialization
        void Start()
        {
            UpdateUnicornDirt();

            if(_status.IsAsleep)
            {
                _animator.SetTrigger("wasSleeping");
            }
        }

        public void PickSponge()
        {
            _animator.SetBool("spongePicked", true);
        }

        public void DropSponge()
        {
            _animator.SetBool("spongePicked", false);
        }

        public void PickFood()
        {
            _animator.SetBool("foodPicked", true);
        }

        public void StopMoving()
        {
            _animator.SetTrigger("stopMoving");
        }

        public void MoveLeft()
        {
            _animator.SetTrigger("moveLeft");
        }

        public void MoveRight()
        {
            _animator.SetTrigger("moveRight");
        }

        public void Sleep()
        {
            _animator.SetTrigger("sleep");
        }

        public void WakeUp()
        {
            _animator.SetTrigger("wakeUp");
        }

        void OnMouseUp()
        {
            // Clicks are ignored when IsPointerOverUIObject reports the pointer over a UI object.
            if (!EventSystem.current.IsPointerOverUIObject())
            {
                _animator.SetTrigger("click");
            }
        }

        void OnMouseOver()
        {
            if (Input.GetMouseButton(0) && !EventSystem.current.IsPointerOverUIObject())
            {
                _swipeOverUnicorn = true;
            }
        }

        void OnMouseExit()
        {
            _swipeOverUnicorn = false;
        }

        void Update()
        {
            // mouseOver is true only on frames where the button is held, a swipe is active and the
            // pointer has moved since the last frame. A pointer held still resets it.
            if (Input.GetMouseButton(0) && _swipeOverUnicorn && _lastMousePosition != Input.mousePosition)
            {
                _animator.SetBool("mouseOver", true);
            }
            else
            {
                _animator.SetBool("mouseOver", false);
            }

            // Recorded every frame so that the next Update can compare against it.
            _lastMousePosition = Input.mousePosition;
        }

        public void UpdateUnicornDirt()
        {
            StartCoroutine(UpdateUnicornDirtCoroutine());
        }

        IEnumerator UpdateUnicornDirtCoroutine()
        {
            yield return null;
            // This needs to wait a frame for some unknown reason after the animator gets disabled.
            if (_status.SecondaryStats.Hygiene.Enabled)
            {
                // Dirt alpha is the inverse of hygiene, so a hygiene fraction of 0.25 gives an
                // alpha of 0.75. When hygiene is disabled, the dirt is hidden.
                _unicornMeshController.UpdateDirtMeshesAlpha(1.0f - _status.SecondaryStats.Hygiene.Fraction());
            }
            else
            {
                _unicornMeshController.UpdateDirtMeshesAlpha(0.0f);
            }
        }
    }
}
