/*
 * Wraps a TextMeshProUGUI so that its text is read and written through ITextAdapter.
 */
using TMPro;

namespace Assets.Scripts.Utils.TextAdapter
{
    public class TextMeshProAdapter : ITextAdapter
    {
        private TextMeshProUGUI _text;

        public TextMeshProAdapter(TextMeshProUGUI text)
        {
            _text = text;
        }

        /// <summary>
        /// Reads and writes pass straight through to the wrapped component.
        /// </summary>
        public string Text 
        { 
            get => _text.text;
            set => _text.text = value;
        }
    }
}
