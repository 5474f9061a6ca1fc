/*
 * Picks an ITextAdapter for the text component on the given behaviour's GameObject, checking
 * legacy UI Text first and then TextMeshProUGUI.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Utils.TextAdapter
{
    public class TextAdapterFactory
    {
        public static ITextAdapter GetAdapter(MonoBehaviour mono)
        {
            var uiText = mono.GetComponent<Text>();
            if(uiText != null)
            {
                return new UITextAdapter(uiText);
            }

            var meshProText = mono.GetComponent<TextMeshProUGUI>();
            if(meshProText != null)
            {
                return new TextMeshProAdapter(meshProText);
            }

            // If neither component is present, the shared no-op adapter is returned, so callers
            // never get null.
            return NullTextAdapter.Instance;
        }
    }
}
