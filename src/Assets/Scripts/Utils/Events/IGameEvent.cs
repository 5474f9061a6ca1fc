namespace Assets.Scripts.Utils.Events
{
    /// <summary>
    /// Marks an event asset that listeners can register with.
    /// </summary>
    public interface IGameEvent
    {
    }
}
