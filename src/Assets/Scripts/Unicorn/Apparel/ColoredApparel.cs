/*
 * Base for apparel shown by a model prefab whose meshes take a primary and a secondary color from
 * optional palettes. Each subclass only chooses which body-part slot it uses, through the two
 * abstract getters, and every method here routes its work to that slot. Overloads taking
 * UnicornApparel only store the choice in a UnicornApparelSlot. Overloads taking UnicornEquipment
 * act on an EquipmentSlot that holds the shown model.
 */
using UnityEngine;

using Assets.Scripts.Unicorn.Apparel.Equipment;

namespace Assets.Scripts.Unicorn.Apparel
{
  public abstract class ColoredApparel : Apparel
  {
    [SerializeField]
    EquippedApparel _model;

    [SerializeField]
    public ApparelColorPalette _primaryColorPalette;

    [SerializeField]
    public ApparelColorPalette _secondaryColorPalette;

    public EquippedApparel Model
    {
      get { return _model; }
    }

    public override ApparelColorPalette PrimaryColorPalette
    {
      get { return _primaryColorPalette; }
    }

    public override ApparelColorPalette SecondaryColorPalette
    {
      get { return _secondaryColorPalette; }
    }

    public override bool CanChangePrimaryColor
    {
      // Only a null palette counts as unchangeable; an empty palette still returns true here.
      get { return _primaryColorPalette != null; }
    }

    public override bool CanChangeSecondaryColor
    {
      get { return _secondaryColorPalette != null; }
    }

    public override void Equip(UnicornApparel unicorn)
    {
      GetUnicornApparelSlot(unicorn).Apparel = this;
    }

    /// <summary>
    /// Only stores the color; the visuals change later, when UnicornApparelSlot.Equip replays the
    /// stored color onto a UnicornEquipment.
    /// </summary>
    public override void ChangePrimaryColor(UnicornApparel unicorn, ApparelColor color)
    {
      GetUnicornApparelSlot(unicorn).PrimaryColor = color;
    }

    public override void ChangeSecondaryColor(UnicornApparel unicorn, ApparelColor color)
    {
      GetUnicornApparelSlot(unicorn).SecondaryColor = color;
    }

    public override void Equip(UnicornEquipment unicorn)
    {
      EquipmentSlot slot = GetUnicornEquipmentSlot(unicorn);

      slot.Equip(_model);

      // Each color falls back to cleared when its palette is null or empty, otherwise to the
      // palette's first entry. For example, a palette of [pink, blue] gives pink.
      if (_primaryColorPalette == null || _primaryColorPalette.Colors.Length == 0)
      {
        slot.ClearPrimaryColor();
      }
      else
      {
        slot.SetPrimaryColor(_primaryColorPalette.Colors[0]);
      }


      if (_secondaryColorPalette == null || _secondaryColorPalette.Colors.Length == 0)
      {
        slot.ClearSecondaryColor();
      }
      else
      {
        slot.SetSecondaryColor(_secondaryColorPalette.Colors[0]);
      }
    }

    /// <summary>
    /// Applies the color directly; nothing checks that it belongs to this item's palette.
    /// </summary>
    public override void ChangePrimaryColor(UnicornEquipment unicorn, ApparelColor color)
    {
      EquipmentSlot slot = GetUnicornEquipmentSlot(unicorn);

      slot.SetPrimaryColor(color);
    }

    public override void ChangeSecondaryColor(UnicornEquipment unicorn, ApparelColor color)
    {
      EquipmentSlot slot = GetUnicornEquipmentSlot(unicorn);

      slot.SetSecondaryColor(color);
    }

    /// <summary>
    /// Each subclass returns the slot for its own body part, for example Hair for Hairstyle.
    /// </summary>
    public abstract EquipmentSlot GetUnicornEquipmentSlot(UnicornEquipment equipment);
    public abstract UnicornApparelSlot GetUnicornApparelSlot(UnicornApparel apparel);
  }
}
