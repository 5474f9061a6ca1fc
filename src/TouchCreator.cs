/// <summary>
/// A fake touch for testing touch input in the editor. The touch helpers only keep a field of this
/// type.
/// </summary>
public class TouchCreator
{
}
