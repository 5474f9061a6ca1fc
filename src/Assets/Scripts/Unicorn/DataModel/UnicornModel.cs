/*
 * Plain serializable records of saved player state: stats, coins, sleep and update timestamps, the
 * equipped item and colors for each slot, and unlock and purchase state for apparel and items.
 * Assets are referenced by string id rather than by object.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Unicorn.DataModel
{
  [System.Serializable]
  public class UnicornModel
  {
    public float food;
    public float happiness;
    public float energy;
    public float hygiene;
    public float pat;
    public int coins;
    public long lastUpdateTime;
    public long timeWhenFellAsleep;
    public long lastTimeWakeUp;
    public bool isAsleep;
    public UnicornModelEquipment equipment;
    /// <summary>
    /// Per-apparel ownership state, parallel to Apparel's IsUnlocked and IsPurchased flags.
    /// </summary>
    public List<UnicornModelApparel> apparels;
    public List<UnicornModelItem> items;
  }

  [System.Serializable]
  public class UnicornModelApparel
  {
    public string id;
    public bool unlocked;
    public bool purchased;
  }

  [System.Serializable]
  public class UnicornModelEquipment
  {
    public UnicornModelEquipmentSlot bodyColor;
    public UnicornModelEquipmentSlot eyesColor;
    public UnicornModelEquipmentSlot horn;
    public UnicornModelEquipmentSlot tail;
    public UnicornModelEquipmentSlot wings;
    public UnicornModelEquipmentSlot hair;
    public UnicornModelEquipmentSlot mark;
  }

  [System.Serializable]
  public class UnicornModelEquipmentSlot
  {
    /// <summary>
    /// The three ids name the equipped apparel and its chosen primary and secondary colors.
    /// </summary>
    public string id;
    public string primaryColorId;
    public string secondaryColorId;
  }

  [System.Serializable]
  public class UnicornModelItem
  {
    public string id;
    public bool unlocked;
    public int quantity;
  }
}
