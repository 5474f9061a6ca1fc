/*
 * A base component that subscribes itself to an assigned IntegerVariable while it is enabled and
 * receives each new value through OnChange.
 */
using UnityEngine;

namespace Assets.Scripts.Utils.Variables
{
    public abstract class IntegerVariableObserver : MonoBehaviour, IVariableObserver<int>
    {
        [SerializeField] private IntegerVariable _variable;

        protected IntegerVariable Variable => _variable;

        private void OnEnable()
        {
            // _variable has to be assigned, and it is unsubscribed in OnDisable so that disabled
            // objects get no updates.
            _variable.AddObserver(this);
        }

        private void OnDisable()
        {
            _variable.RemoveObserver(this);
        }

        public abstract void OnChange(int value);
    }

}
