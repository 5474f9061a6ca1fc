using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Utils.Localization
{
    /// <summary>
    /// Base for components that display a LocalizedString and redraw it when the selected language
    /// changes.
    /// </summary>
    public abstract class LocalizedText : MonoBehaviour
    {
        [SerializeField]
        private LocalizedString _string;
        public abstract void SetText(string text);


        /// <summary>
        /// Redraws too, so a text whose object was inactive while the language changed shows the
        /// new language again.
        /// </summary>
        private void OnEnable()
        {
            LanguageOptions.OnChange += UpdateContent;
            UpdateContent();
        }
        private void OnDisable()
        {
            LanguageOptions.OnChange -= UpdateContent;
        }

        private void UpdateContent()
        {
            SetText(_string.Content());
        }

        public void SetString(LocalizedString str)
        {
            _string = str;
            UpdateContent();
        }

        void Start()
        {
            // Drawn again in Start, once every Awake has run, so the language chosen at boot is
            // shown.
            UpdateContent();
        }
    }
}
