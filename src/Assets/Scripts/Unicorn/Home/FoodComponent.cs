/*
 * Shows the consumables the inventory holds in nonzero quantity as a carousel with previous and
 * next previews, and lets the player drag the selected one onto the unicorn. Beginning a drag
 * hands the current item to the ConsumeItem command and raises the food-picked event. Dropping
 * over a Unicorn-tagged collider schedules a refresh after the next fixed update, and the image
 * always springs back to its start. Any consumable quantity change rebuilds the list.
 */
using Assets.Scripts.Home.Command;
using Assets.Scripts.Utils.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Unicorn.Home
{
    public class FoodComponent : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
    {
        [SerializeField] private ConsumeItem _consumeItem;
        [SerializeField] private Inventory _inventory;
        [SerializeField] private GameEvent _foodPickedEvent;

        /// <summary>
        /// Indexes _availableItems, not the full inventory.
        /// </summary>
        private int _currentIndex = 0;
        private Consumable _currentItem;
        private Image _image;
        [SerializeField] private Image _previous;
        [SerializeField] private Image _next;
        private RectTransform _rectTransform;
        private Vector3 _startPosition;
        private List<Consumable> _availableItems;

        private void Start()
        {
            // QuantityChanged is static, so this subscription is removed in OnDestroy; otherwise a
            // destroyed component would still be called.
            Consumable.QuantityChanged += ReloadItems;
            _rectTransform = ((RectTransform)transform);
            _startPosition = _rectTransform.anchoredPosition;
            _image = GetComponent<Image>();
            _currentIndex = 0;
            ReloadItems();
        }

        private void OnDestroy()
        {
            Consumable.QuantityChanged -= ReloadItems;
        }

        private void ReloadItems()
        {
            // Rebuilt from scratch each time, keeping the inventory's order and dropping items
            // whose quantity is zero.
            _availableItems =
                _inventory
                .Items
                .Where(it => it.Quantity > 0)
                .ToList();
            if (_availableItems.Count > 0)
            {
                _image.gameObject.SetActive(true);
                SelectItem();

            }
            else
            {
                Hide();
            }
        }

        private void Hide()
        {
            _image.gameObject.SetActive(false);
            _next.gameObject.SetActive(false);
            _previous.gameObject.SetActive(false);
        }

        private void SelectItem()
        {
            // After items disappear, the index is clamped to the last one. With 3 items and an
            // index of 4 it becomes 2, and with no items it becomes 0.
            if (_currentIndex >= _availableItems.Count)
            {
                _currentIndex = Math.Max(0, _availableItems.Count - 1);
            }
            // Previews show the neighbouring items' sprites and are hidden at either end of the
            // list.
            if (_currentIndex > 0)
            {
                _previous.sprite = _availableItems[_currentIndex - 1].Sprite;
                _previous.gameObject.SetActive(true);
            }
            else
            {
                _previous.gameObject.SetActive(false);
            }

            if (_currentIndex < _availableItems.Count - 1)
            {
                _next.sprite = _availableItems[_currentIndex + 1].Sprite;
                _next.gameObject.SetActive(true);
            }
            else
            {
                _next.gameObject.SetActive(false);
            }

            // Checked after the previews, so with no items both previews are already off before
            // Hide runs.
            if (_availableItems.Count == 0)
            {
                Hide();
                return;
            }

            if (_currentIndex < _availableItems.Count)
            {
                _image.gameObject.SetActive(true);
                _currentItem = _availableItems[_currentIndex];
                _image.sprite = _currentItem.Sprite;
            }
        }

        public void Next()
        {
            if (++_currentIndex == _inventory.Items.Length)
            {
                _currentIndex = _inventory.Items.Length - 1;
                return;
            }

            SelectItem();
        }

        public void Previous()
        {
            if (--_currentIndex < 0)
            {
                _currentIndex = 0;
                return;
            }

            SelectItem();
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector3 mousePoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3 destination = new Vector3(mousePoint.x, mousePoint.y, transform.position.z);
            transform.position = destination;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // A zero-direction 2D raycast from the pointer's world point finds the collider under
            // it. Only a hit on a Unicorn-tagged object starts the refresh.
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit && hit.transform.gameObject.CompareTag("Unicorn"))
            {
                StartCoroutine(DeferredUpdate());
            }

            _rectTransform.anchoredPosition = _startPosition;
            _image.raycastTarget = true;
        }

        public IEnumerator DeferredUpdate()
        {
            // The quantity is read only after the next fixed update. An item that is now at zero
            // is dropped from the list, and the selection is re-clamped.
            yield return new WaitForFixedUpdate();

            if (_currentItem.Quantity == 0)
            {
                _availableItems.Remove(_currentItem);
            }

            SelectItem();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // With raycasting off, the dragged image no longer blocks UI raycasts until OnEndDrag
            // restores it.
            _image.raycastTarget = false;
            // The command receives the item at drag start, and ConsumeItem clears it after use.
            _consumeItem.Item = _currentItem;
            _foodPickedEvent.Raise();
        }
    }
}
