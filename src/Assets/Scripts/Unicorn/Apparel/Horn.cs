/*
 * Colored apparel for the horn: both the stored choice and the shown model live in the Horn slot
 * of UnicornApparel and UnicornEquipment.
 */
using Assets.Scripts.Unicorn.Apparel.Equipment;
using UnityEngine;

namespace Assets.Scripts.Unicorn.Apparel
{
  [CreateAssetMenu(menuName = "Unicorn/Apparel/Horn")]
  public class Horn : ColoredApparel
  {
    public override UnicornApparelSlot GetUnicornApparelSlot(UnicornApparel apparel)
    {
      return apparel.Horn;
    }

    public override EquipmentSlot GetUnicornEquipmentSlot(UnicornEquipment equipment)
    {
      return equipment.Horn;
    }
  }
}
