/*
 * Apparel that sets the eye color. Equipping on the rig copies the serialized _color into the
 * eyes, while on UnicornApparel it only records itself in the Eyes slot.
 */
using Assets.Scripts.Unicorn.Apparel.Equipment;
using UnityEngine;

namespace Assets.Scripts.Unicorn.Apparel
{
  [CreateAssetMenu(menuName = "Unicorn/Apparel/Eye color")]
  public class EyeColor : UniqueColorApparel
  {
    [SerializeField]
    Color _color = Color.white;
    
    public Color Color { get; set; }

    public override void Equip(UnicornEquipment unicorn) {
      unicorn.Eyes.Color = _color;
    }

    public override void Equip(UnicornApparel unicornApparel) {
      unicornApparel.Eyes.Apparel = this;
    }
  }
}
