/*
 * Colored apparel for the mark: both the stored choice and the shown model live in the Mark slot
 * of UnicornApparel and UnicornEquipment.
 */
using Assets.Scripts.Unicorn.Apparel.Equipment;
using UnityEngine;

namespace Assets.Scripts.Unicorn.Apparel
{
  [CreateAssetMenu(menuName = "Unicorn/Apparel/Mark")]
  public class Mark : ColoredApparel
  {
    public override UnicornApparelSlot GetUnicornApparelSlot(UnicornApparel apparel)
    {
      return apparel.Mark;
    }

    public override EquipmentSlot GetUnicornEquipmentSlot(UnicornEquipment equipment)
    {
      return equipment.Mark;
    }
  }
}
