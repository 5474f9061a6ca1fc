namespace Assets.Scripts.Utils.Events
{
    /// <summary>
    /// Receives the GameEvents it registered with; the raised event is passed in so one listener
    /// can serve several events.
    /// </summary>
    public interface IGameEventListener
    {
        void OnEventRaised(GameEvent passedEvent);
    }
}
