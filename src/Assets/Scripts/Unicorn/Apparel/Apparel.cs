/*
 * Base asset for a wearable item that can be unlocked and bought. It stores an id, a thumbnail, a
 * tint and a price, and declares two parallel sets of operations. The overloads taking
 * UnicornApparel record a choice in a slot. The overloads taking UnicornEquipment act on the shown
 * rig. Subclasses decide the palettes and whether colors can change.
 */
using Assets.Scripts.Common;
using Assets.Scripts.Unicorn.Apparel.Equipment;

using System;
using UnityEngine;

namespace Assets.Scripts.Unicorn.Apparel
{
  public abstract class Apparel : ScriptableObject, IPurchasable
  {
    [SerializeField]
    public Color _thumbnailTint = Color.white;

    [SerializeField]
    string _id;

    [SerializeField]
    Sprite _thumbnail;

    [SerializeField]
    bool _unlocked;

    [SerializeField]
    bool _purchased;

    [SerializeField]
    int _price;

    public abstract ApparelColorPalette PrimaryColorPalette { get; }
    public abstract ApparelColorPalette SecondaryColorPalette { get; }
    public abstract bool CanChangePrimaryColor { get; }
    public abstract bool CanChangeSecondaryColor { get; }

    public string Id
    {
      get { return _id; }
    }

    public Sprite Thumbnail {
      get { return _thumbnail; }
    }

    public Color ThumbnailTint
    {
      get { return _thumbnailTint; }
    }

    public bool IsUnlocked {
      get { return _unlocked; }
      internal set { _unlocked = value; }
    }

    public bool IsPurchased {
      get { return _purchased; }
      internal set { _purchased = value; }
    }

    public int Price {
      get { return _price; }
    }

    public abstract void Equip(UnicornApparel unicornApparel);
    public abstract void ChangePrimaryColor(UnicornApparel unicorn, ApparelColor color);
    public abstract void ChangeSecondaryColor(UnicornApparel unicorn, ApparelColor color);

    public abstract void Equip(UnicornEquipment unicorn);
    public abstract void ChangePrimaryColor(UnicornEquipment unicorn, ApparelColor color);
    public abstract void ChangeSecondaryColor(UnicornEquipment unicorn, ApparelColor color);

    /// <summary>
    /// Buying twice is an error rather than a no-op, so callers must check IsPurchased before
    /// calling this.
    /// </summary>
    public void Purchase()
    {
      if (_purchased)
      {
        throw new Exception();
      }
      _purchased = true;
    }

    /// <summary>
    /// Unlock has no guard and can be called any number of times.
    /// </summary>
    public void Unlock()
    {
      _unlocked = true;
    }
  }
}
