/*
 * Writes the translated string into a legacy UI Text, which Awake caches before the base class's
 * OnEnable first calls SetText.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Utils.Localization
{
    [RequireComponent(typeof(Text))]
    public class LocalizedTextUI : LocalizedText
    {
        private Text _text;

        private void Awake()
        {
            _text = GetComponent<Text>();
        }

        public override void SetText(string text)
        {
            _text.text = text;
        }
    }
}
