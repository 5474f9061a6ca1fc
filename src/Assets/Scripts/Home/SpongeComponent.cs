/*
 * Lets the player drag a sponge over the unicorn. Beginning a drag raises the pick event and turns
 * off the image's raycast target. Each drag frame moves the sponge to the pointer's world position
 * and emits bubbles while a trigger with a Unicorn-tagged object is active and the cooldown has
 * passed. Ending the drag returns the sponge to its start position, raises the drop event and
 * restores the raycast target.
 */
using Assets.Scripts.Unicorn;
using Assets.Scripts.Utils.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Home
{
    [RequireComponent(typeof(ParticleSystem))]
    public class SpongeComponent : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        private ParticleSystem _particles;
        [SerializeField] private int _bubblesEmision;
        [SerializeField] private float _cleanCooldownInSeconds;
        private Vector2 _startPosition;
        private bool _overUnicorn;
        private RectTransform _rectTransform;
        private float _lastTimeCleaned;
        [SerializeField] private GameEvent _pickSpongeEvent;
        [SerializeField] private GameEvent _dropSpongeEvent;
        private Image _image;

        // Use this for initialization
        void Start()
        {
            _rectTransform = ((RectTransform)transform);
            _startPosition = _rectTransform.anchoredPosition;
            _particles = GetComponent<ParticleSystem>();
            _image = GetComponent<Image>();
        }

        public void OnDrag(PointerEventData eventData)
        {
            // The pointer position is converted to world space by the main camera, and the sponge
            // keeps its own z.
            Vector3 mousePoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            Vector3 destination = new Vector3(mousePoint.x, mousePoint.y, transform.position.z);
            if (_overUnicorn && CleanOffCooldown())
            {
                _particles.Emit(_bubblesEmision);
                _lastTimeCleaned = Time.time;
            }
            transform.position = destination;
        }

        protected bool CleanOffCooldown()
        {
            // The elapsed time must be strictly greater than the cooldown. _lastTimeCleaned starts
            // at 0, so the first bubbles can appear once Time.time exceeds the cooldown.
            return (Time.time - _lastTimeCleaned) > _cleanCooldownInSeconds;
        }

        protected void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.gameObject.CompareTag("Unicorn"))
            {
                _overUnicorn = true;
            }
        }

        protected void OnTriggerExit2D(Collider2D collision)
        {
            _overUnicorn = false;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _rectTransform.anchoredPosition = _startPosition;
            _dropSpongeEvent.Raise();
            _image.raycastTarget = true;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            _pickSpongeEvent.Raise();
            // With raycasting off, the sponge image no longer blocks UI raycasts while it is being
            // dragged.
            _image.raycastTarget = false;
        }
    }
}
