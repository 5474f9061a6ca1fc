/*
 * Holds one text in several languages. Content translates into the language selected in _options.
 * Translate scans the entries in order and returns the value of the first entry whose Language is
 * the same asset.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utils.Localization
{
    [CreateAssetMenu(menuName = "Localization/String")]
    public class LocalizedString : ScriptableObject
    {
        [System.Serializable]
        public class LocalizedTextEntry
        {
            [SerializeField]
            private Language _language;
            [SerializeField]
            private string _value;

            public Language Language => _language;
            public string Value => _value;
        }

        [SerializeField]
        private LanguageOptions _options;
        [SerializeField]
        private List<LocalizedTextEntry> _translations;

        public string Content()
        {
            return Translate(_options.SelectedLanguage);
        } 

        public string Translate(Language language)
        {
            for(int i = 0; i < _translations.Count; i++)
            {
                if(language == _translations[i].Language)
                {
                    return _translations[i].Value;
                }
            }
            // When no entry matches, the asset's own name is returned, so a missing translation
            // shows the asset name instead of empty text.
            return name;
        }
    }
}
