/*
 * Consumes the item assigned beforehand. Execute throws when Item is null and clears Item after
 * consuming, so each assignment is used once.
 */
using Assets.Scripts.Unicorn;
using System;
using UnityEngine;

namespace Assets.Scripts.Home.Command
{
    [CreateAssetMenu(menuName = "Unicorn/Home/Commands/Consume Item")]
    public class ConsumeItem : UnicornCommand
    {
        public Consumable Item { get; set; }

        public override void Execute()
        {
            if (Item == null)
                throw new Exception("Trying to consume without item selected.");

            Unicorn.Consume(Item);
            Item = null;
        }
    }
}
