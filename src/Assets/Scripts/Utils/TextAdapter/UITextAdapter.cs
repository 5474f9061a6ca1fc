/*
 * Wraps a legacy UI Text component behind ITextAdapter, and its Text property passes reads and
 * writes straight through to it.
 */
using UnityEngine.UI;

namespace Assets.Scripts.Utils.TextAdapter
{
    public class UITextAdapter : ITextAdapter
    {
        private Text _text;

        public UITextAdapter(Text text)
        {
            _text = text;
        }

        public string Text
        {
            get => _text.text;
            set => _text.text = value;
        }
    }
}
