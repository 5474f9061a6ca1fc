/*
 * Holds the available languages and the selected one. ChangeLanguage stores the choice and raises
 * the static OnChange event, which enabled LocalizedText components use to redraw. InitLanguage
 * picks the language that matches Application.systemLanguage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Utils.Localization
{
    [CreateAssetMenu(menuName = "Localization/Options")]
    public class LanguageOptions : ScriptableObject
    {
        private const string LanguageOptionKey = "LanguageOption";
        /// <summary>
        /// The event is static, so it is shared by every LanguageOptions asset, and a change on any
        /// of them notifies all subscribers.
        /// </summary>
        public static event System.Action OnChange;
        [SerializeField]
        private Language _selected;

        [SerializeField]
        private List<Language> _languages;

        public Language SelectedLanguage
        {
            get => _selected;
        }
        public List<Language> Languages {
            get => _languages;
        }
        public void ChangeLanguage(Language language)
        {
            _selected = language;
            OnChange?.Invoke();
        }
        public Language GetLanguage(SystemLanguage language)
        {
            // This returns the first language whose SystemLanguage matches, or otherwise the first
            // English one. The fallback argument is evaluated before filtering, so _languages must
            // contain an English entry or First throws, even when a match exists.
            return _languages.Where(it => it.SystemLanguage == language).DefaultIfEmpty(_languages.First(it => it.SystemLanguage == SystemLanguage.English)).FirstOrDefault();
        }

        public void InitLanguage()
        {
            var language = GetLanguage(Application.systemLanguage);
            ChangeLanguage(language);
        }
    }
}
