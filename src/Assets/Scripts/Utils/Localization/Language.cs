/*
 * Pairs a description with a Unity SystemLanguage. LanguageOptions selects a language by its
 * SystemLanguage, and LocalizedString matches translations against the asset by reference.
 */
using UnityEngine;

namespace Assets.Scripts.Utils.Localization
{
    [CreateAssetMenu(menuName = "Localization/Language")]
    public class Language : ScriptableObject
    {
        [SerializeField]
        private string _description;

        [SerializeField]
        private SystemLanguage _systemLanguage;

        public string Description
        {
            get => _description;
        }
        public SystemLanguage SystemLanguage
        {
            get => _systemLanguage;
        }
    }
}
