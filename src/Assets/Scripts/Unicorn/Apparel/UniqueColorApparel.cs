/*
 * Base for apparel with its own fixed color instead of a palette. It reports no palettes and no
 * changeable colors, and every color-change overload throws with the type name in the message.
 * Callers must check CanChangePrimaryColor and CanChangeSecondaryColor before calling these.
 * Subclasses implement only the two Equip overloads.
 */
using Assets.Scripts.Unicorn.Apparel.Equipment;
using System;
using UnityEngine;

namespace Assets.Scripts.Unicorn.Apparel
{
  public abstract class UniqueColorApparel : Apparel
  {
    public override ApparelColorPalette PrimaryColorPalette
    {
      get { return null; }
    }
    public override ApparelColorPalette SecondaryColorPalette
    {
      get { return null; }
    }

    public override bool CanChangePrimaryColor
    {
      get { return false; }
    }
    public override bool CanChangeSecondaryColor
    {
      get { return false; }
    }

    public override void ChangePrimaryColor(UnicornEquipment unicorn, ApparelColor color)
    {
      throw new Exception(string.Format("{0} cant change color", GetType().Name));
    }

    public override void ChangeSecondaryColor(UnicornEquipment unicorn, ApparelColor color)
    {
      throw new Exception(string.Format("{0} cant change color", GetType().Name));
    }

    public override void ChangePrimaryColor(UnicornApparel unicorn, ApparelColor color)
    {
      throw new Exception(string.Format("{0} cant change color", GetType().Name));
    }

    public override void ChangeSecondaryColor(UnicornApparel unicorn, ApparelColor color)
    {
      throw new Exception(string.Format("{0} cant change color", GetType().Name));
    }
  }
}
