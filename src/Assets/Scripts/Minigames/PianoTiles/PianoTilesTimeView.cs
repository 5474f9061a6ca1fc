/*
 * Writes the model's remaining Time into the Text on this object when UpdateTime is called; _text
 * is set in Start, so earlier calls find it unset.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Minigames.PianoTiles
{
    public class PianoTilesTimeView : MonoBehaviour
    {
        private Text _text;

        [SerializeField]
        private PianoTilesModel _status;

        void Start()
        {
            _text = GetComponent<Text>();
        }

        public void UpdateTime()
        {
            _text.text = _status.Time.ToString();
        }
    }
}
