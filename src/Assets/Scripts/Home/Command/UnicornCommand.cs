/*
 * Base for command assets that act on a unicorn status chosen in the inspector. Subclasses reach
 * it through Unicorn and implement Execute.
 */
using Assets.Scripts.Unicorn;
using UnityEngine;

namespace Assets.Scripts.Home.Command
{
    public abstract class UnicornCommand : ScriptableObject
    {
        [SerializeField] private UnicornStatus _unicorn;
        public abstract void Execute();

        protected UnicornStatus Unicorn { get { return _unicorn; } }
    }
}
