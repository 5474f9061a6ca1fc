/*
 * Colored apparel for the hair: both the stored choice and the shown model live in the Hair slot
 * of UnicornApparel and UnicornEquipment.
 */
using Assets.Scripts.Unicorn.Apparel.Equipment;
using UnityEngine;

namespace Assets.Scripts.Unicorn.Apparel
{
  [CreateAssetMenu(menuName = "Unicorn/Apparel/Hairstyle")]
  public class Hairstyle : ColoredApparel
  {
    public override UnicornApparelSlot GetUnicornApparelSlot(UnicornApparel apparel)
    {
      return apparel.Hair;
    }

    public override EquipmentSlot GetUnicornEquipmentSlot(UnicornEquipment equipment)
    {
      return equipment.Hair;
    }
  }
}
