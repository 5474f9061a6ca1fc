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


        private void OnEnable()
        {
            LanguageOptions.OnChange += UpdateContent;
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
            // The first draw happens in Start. By then the subclass Awake has cached its text
            // component.
            UpdateContent();
        }
    }
}
