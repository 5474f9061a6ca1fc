/*
 * Asset holding an array of consumables that is set in code, not serialized.
 */
using UnityEngine;

namespace Assets.Scripts.Unicorn
{
    [CreateAssetMenu(menuName = "Unicorn/Inventory")]
    public class Inventory : ScriptableObject
    {
        public Consumable[] Items { get; set; }
    }
}
