/*
 * A no-op ITextAdapter: reads return an empty string and writes are discarded.
 */
namespace Assets.Scripts.Utils.TextAdapter
{
    public class NullTextAdapter : ITextAdapter
    {
        public static NullTextAdapter Instance = new NullTextAdapter();

        public string Text { get => string.Empty; set { } }
    }
}
