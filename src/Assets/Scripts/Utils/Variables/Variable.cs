/*
 * A ScriptableObject that holds one value of type T and tells a list of observers about each
 * assignment made through Value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utils.Variables
{
    public class Variable<T> : ScriptableObject
    {
        #region Public Proprieties

        public T Value
        {
            get => _value;

            set
            {
                // Every set notifies all observers, even when the value is unchanged; an observer
                // must not add or remove observers inside OnChange, because changing the list
                // during foreach throws.
                _value = value;

                foreach (var observer in _observers)
                    observer.OnChange(_value);
            }
        }

        #endregion

        #region Public Methods
        public void OnEnable()
        {
            // Each time the asset is enabled, the value goes back to default(T), for example 0 for
            // int or null for string.
            Reset();
        }

        public void OnDisable()
        {
            ClearObservers();
        }

        public void Reset()
        {
            // This writes the field directly, so observers are not notified of the reset.
            _value = default(T);
        }

        public void AddObserver(IVariableObserver<T> observer)
        {
            _observers.Add(observer);
        }

        public void RemoveObserver(IVariableObserver<T> observer)
        {
            _observers.Remove(observer);
        }

        public void ClearObservers()
        {
            _observers.Clear();
        }
        #endregion

        #region Private Vars

        private T _value;
        private List<IVariableObserver<T>> _observers = new List<IVariableObserver<T>>();

        #endregion

    }
}
