/*
 * Reward asset that adds its Quantity to the unicorn's coins and shows a sprite set in the
 * inspector.
 */
using Assets.Scripts.Unicorn;
using UnityEngine;

namespace Assets.Scripts.Home.States
{
    [CreateAssetMenu(menuName = "Unicorn/Reward/Gold")]
    public class GoldReward : UnicornReward
    {
        [SerializeField] private Sprite _image;

        public override Sprite Image
        {
            get { return _image; }
        }

        public override void Apply(UnicornStatus unicorn)
        {
            unicorn.Coins.Add(Quantity);
        }
    }
}
