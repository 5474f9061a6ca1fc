namespace Assets.Scripts.Minigames.InfiniteClimber
{
    /// <summary>
    /// The side a jump was asked for.
    /// </summary>
    public enum Movement
    {
        Left,
        Right
    }
}
