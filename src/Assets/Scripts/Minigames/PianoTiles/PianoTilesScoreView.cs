/*
 * Writes the model's Score into the Text on this object when UpdateScore is called; _text is set
 * in Start, so earlier calls find it unset.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Minigames.PianoTiles
{
    public class PianoTilesScoreView : MonoBehaviour
    {
        private Text _text;

        [SerializeField]
        private PianoTilesModel _status;

        void Start()
        {
            _text = GetComponent<Text>();
        }

        public void UpdateScore()
        {
            _text.text = _status.Score.ToString();
        }
    }
}
