/*
 * Reward asset that adds its Quantity to the configured consumable and displays that consumable's
 * own sprite.
 */
using Assets.Scripts.Unicorn;
using UnityEngine;

namespace Assets.Scripts.Home.States
{
    [CreateAssetMenu(menuName = "Unicorn/Reward/Item")]
    public class ItemReward : UnicornReward
    {
        [SerializeField] private Consumable _item;

        public override Sprite Image
        {
            get { return _item.Sprite; }
        }

        public override void Apply(UnicornStatus unicorn)
        {
            _item.Add(Quantity);
        }
    }
}
