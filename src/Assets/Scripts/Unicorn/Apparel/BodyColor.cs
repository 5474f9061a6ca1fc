/*
 * Apparel that sets the body color. Equipping on the rig copies the serialized _color into the
 * body, while on UnicornApparel it only records itself in the Body slot.
 */
using Assets.Scripts.Unicorn.Apparel.Equipment;
using UnityEngine;

namespace Assets.Scripts.Unicorn.Apparel
{
  [CreateAssetMenu(menuName = "Unicorn/Apparel/Body color")]
  public class BodyColor : UniqueColorApparel
  {
    [SerializeField]
    Color _color = Color.white;

    public Color Color { get; set; }

    public override void Equip(UnicornEquipment unicorn) {
      unicorn.Body.Color = _color;
    }

    public override void Equip(UnicornApparel unicornApparel) {
      unicornApparel.Body.Apparel = this;
    }
  }
}
