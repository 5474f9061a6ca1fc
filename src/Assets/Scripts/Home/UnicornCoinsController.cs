/*
 * Shows the unicorn's coin amount in whichever text components sit on the same object: legacy
 * Text, TextMeshPro or both. It updates at start, on enable and whenever UpdateText is called.
 */
using Assets.Scripts.Unicorn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Home
{
    public class UnicornCoinsController : MonoBehaviour
    {
        [SerializeField] private UnicornStatus _status;
        private Text _text;
        private TextMeshProUGUI _textMesh;
        // Use this for initialization
        void Start()
        {
            _text = GetComponent<Text>();
            _textMesh = GetComponent<TextMeshProUGUI>();
            UpdateText();
        }

        void OnEnable()
        {
            // On the first enable this runs before Start, while both fields are still unset, so
            // nothing is written until Start runs.
            UpdateText();
        }

        public void UpdateText()
        {
            // Unity's bool conversion treats a missing component as false, so either one can be
            // absent.
            if (_text)
            {
                _text.text = _status.Coins.Amount.ToString();
            }
            if (_textMesh)
            {
                _textMesh.text = _status.Coins.Amount.ToString();
            }
        }
    }
}
