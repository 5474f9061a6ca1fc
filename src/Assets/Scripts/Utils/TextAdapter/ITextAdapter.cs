namespace Assets.Scripts.Utils.TextAdapter
{
    /// <summary>
    /// One text property over the different text components.
    /// </summary>
    public interface ITextAdapter
    {
        string Text { get; set; }
    }
}
