/*
 * Each LateUpdate centres this sprite on the current TetrisPiece's collider bounds and stretches
 * its X scale to that width times WidthScale. With no piece, or once Unity has destroyed it, the
 * sprite is cleared instead. GameManager assigns the piece at each spawn.
 */
using UnityEngine;

namespace Assets.Scripts.Minigames.TetrisTower
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class AreaUnderTetrisPiece : MonoBehaviour
    {
        public float WidthScale;
        public TetrisPiece TetrisPiece { get; set; }

        private Sprite _sprite;
        private SpriteRenderer _renderer;

        private void Start()
        {
            _renderer = GetComponent<SpriteRenderer>();
            // The sprite is cached here so LateUpdate can restore it after an earlier frame
            // cleared it.
            _sprite = _renderer.sprite;
        }

        private void LateUpdate()
        {
            if(TetrisPiece != null)
            {
                _renderer.sprite = _sprite;
                transform.position = TetrisPiece.Bounds.center;
                // For example, a bounds width of 2 with WidthScale 1.5 gives an X scale of 3,
                // while Y and Z keep their current scale.
                transform.localScale = new Vector3(TetrisPiece.Bounds.size.x * WidthScale,
                                                    transform.localScale.y,
                                                    transform.localScale.z);
            }
            else
            {
                _renderer.sprite = null;
            }
        }
    }
}
