/*
 * Base for rewards drawn at random. Chance is an integer weight relative to the other rewards and
 * Quantity is the amount granted. Subclasses supply the image and how Apply grants the reward.
 */
using Assets.Scripts.Unicorn;
using UnityEngine;

namespace Assets.Scripts.Home.States
{
    public abstract class UnicornReward : ScriptableObject
    {
        [SerializeField] private int _chance;
        [SerializeField] private int _quantity;
        public abstract Sprite Image { get; }

        public int Chance
        {
            get { return _chance; }
        }

        public int Quantity
        {
            get { return _quantity; }
        }

        public abstract void Apply(UnicornStatus unicorn);
    }
}
