/*
 * Holds the player's chosen apparel, one UnicornApparelSlot per body part, and replays that choice
 * onto a UnicornEquipment. Equip walks the seven slots in a fixed order. Each slot equips its
 * apparel first and then reapplies any stored colors.
 */
using Assets.Scripts.Unicorn.Apparel.Equipment;
using System;
using UnityEngine;

namespace Assets.Scripts.Unicorn.Apparel
{
  [CreateAssetMenu(menuName = "Unicorn/Apparel/Unicorn Apparel")]
  public class UnicornApparel : ScriptableObject
  {
    public UnicornApparelSlot Body { get; set; }
    public UnicornApparelSlot Eyes { get; set; }
    public UnicornApparelSlot Hair { get; set; }
    public UnicornApparelSlot Horn { get; set; }
    public UnicornApparelSlot Mark { get; set; }
    public UnicornApparelSlot Tail { get; set; }
    public UnicornApparelSlot Wings { get; set; }

    /// <summary>
    /// Slots are created up front, so the properties are non-null until something assigns them.
    /// </summary>
    public UnicornApparel()
    {
      Body = new UnicornApparelSlot();
      Eyes = new UnicornApparelSlot();
      Hair = new UnicornApparelSlot();
      Horn = new UnicornApparelSlot();
      Mark = new UnicornApparelSlot();
      Tail = new UnicornApparelSlot();
      Wings = new UnicornApparelSlot();
    }

    public void Equip(UnicornEquipment unicorn)
    {
      Body.Equip(unicorn);
      Eyes.Equip(unicorn);
      Hair.Equip(unicorn);
      Horn.Equip(unicorn);
      Mark.Equip(unicorn);
      Tail.Equip(unicorn);
      Wings.Equip(unicorn);
    }
  }

  [Serializable]
  public class UnicornApparelSlot
  {
    public Apparel Apparel { get; set; }
    public ApparelColor PrimaryColor { get; set; }
    public ApparelColor SecondaryColor { get; set; }

    /// <summary>
    /// An empty slot is skipped, and colors stored without an apparel are ignored.
    /// </summary>
    public void Equip(UnicornEquipment unicorn)
    {
      if(Apparel != null)
      {
        Apparel.Equip(unicorn);

        // Colors come after Equip because ColoredApparel.Equip resets both colors to the palette
        // defaults. If the slot holds a UniqueColorApparel, a non-null stored color makes this
        // throw.
        if(PrimaryColor != null)
        {
          Apparel.ChangePrimaryColor(unicorn, PrimaryColor);
        }
        if(SecondaryColor != null)
        {
          Apparel.ChangeSecondaryColor(unicorn, SecondaryColor);
        }
      }     
    }
  }
}
