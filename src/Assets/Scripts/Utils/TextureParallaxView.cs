/*
 * Scrolls the sprite material's texture offset along one axis at a constant speed, driven by
 * elapsed game time.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class TextureParallaxView : MonoBehaviour
    {
        [SerializeField] private bool _isVertical;
        [SerializeField] private float _scrollSpeed;

        private SpriteRenderer _renderer;

        private void Start()
        {
            _renderer = this.gameObject.GetComponent<SpriteRenderer>();
        }

        private void Update()
        {
            // The offset comes from the absolute Time.time and is not accumulated; for example,
            // speed 0.5 at 4 seconds gives -2, and the minus sign scrolls against the speed's
            // sign.
            var offset = Time.time * -_scrollSpeed;
            if (_isVertical) _renderer.material.mainTextureOffset = new Vector2(0, offset);
            else _renderer.material.mainTextureOffset = new Vector2(offset, 0);
        }
    }
}
