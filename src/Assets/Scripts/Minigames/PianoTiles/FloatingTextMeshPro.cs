/*
 * Sets the TextMeshPro UI font size to zero on Awake and plays the attached Animation on each Play
 * call, so the Animation and the text component must be on this object.
 */
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Minigames.PianoTiles
{
    public class FloatingTextMeshPro : MonoBehaviour
    {
        private Animation _animation;
        private TextMeshProUGUI _textMesh;

        private void Awake() 
        {
            _animation = GetComponent<Animation>();
            _textMesh = GetComponent<TextMeshProUGUI>();
            _textMesh.fontSize = 0;
        }

        public void Play()
        {
            _animation.Play();
        }
    }
}
