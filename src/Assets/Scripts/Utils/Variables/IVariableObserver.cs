namespace Assets.Scripts.Utils.Variables
{
    /// <summary>
    /// Told the new value each time a Variable it observes is assigned.
    /// </summary>
    public interface IVariableObserver<T>
    {
        void OnChange(T value);
    }
}
