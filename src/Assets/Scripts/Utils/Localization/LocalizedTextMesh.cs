/*
 * Writes the translated string into a TextMeshPro UI text. Awake caches the component before the
 * base class's OnEnable first calls SetText.
 */
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Utils.Localization
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class LocalizedTextMesh : LocalizedText
    {
        private TextMeshProUGUI _textMesh;

        private void Awake()
        {
            _textMesh = GetComponent<TextMeshProUGUI>();
        }

        public override void SetText(string text)
        {
            _textMesh.text = text;
        }
    }
}
