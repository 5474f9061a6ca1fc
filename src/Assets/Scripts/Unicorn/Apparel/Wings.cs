/*
 * Colored apparel for the wings: both the stored choice and the shown model live in the Wings slot
 * of UnicornApparel and UnicornEquipment.
 */
using Assets.Scripts.Unicorn.Apparel.Equipment;
using UnityEngine;

namespace Assets.Scripts.Unicorn.Apparel
{
  [CreateAssetMenu(menuName = "Unicorn/Apparel/Wings")]
  public class Wings : ColoredApparel
  {
    public override UnicornApparelSlot GetUnicornApparelSlot(UnicornApparel apparel)
    {
      return apparel.Wings;
    }

    public override EquipmentSlot GetUnicornEquipmentSlot(UnicornEquipment equipment)
    {
      return equipment.Wings;
    }
  }
}
