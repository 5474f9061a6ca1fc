/*
 * Colored apparel for the tail: both the stored choice and the shown model live in the Tail slot
 * of UnicornApparel and UnicornEquipment.
 */
using Assets.Scripts.Unicorn.Apparel.Equipment;
using UnityEngine;

namespace Assets.Scripts.Unicorn.Apparel
{
  [CreateAssetMenu(menuName = "Unicorn/Apparel/Tail")]
  public class TailApparel : ColoredApparel
  {
    public override UnicornApparelSlot GetUnicornApparelSlot(UnicornApparel apparel)
    {
      return apparel.Tail;
    }

    public override EquipmentSlot GetUnicornEquipmentSlot(UnicornEquipment equipment)
    {
      return equipment.Tail;
    }
  }
}
