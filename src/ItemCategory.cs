/*
 * Asset created from the Unicorn/Store/Item Category menu, holding a name, a sprite and a list of
 * consumables.
 */
using System.Collections.Generic;
using Assets.Scripts.Unicorn;
using UnityEngine;

[CreateAssetMenu(menuName ="Unicorn/Store/Item Category")]
public class ItemCategory : ScriptableObject
{
    [SerializeField] string _name;
    public string Name { get { return _name; } }
    [SerializeField] Sprite _sprite;
    public Sprite Sprite { get { return _sprite; } }

    [SerializeField] List<Consumable> _items = new List<Consumable>();
    /// <summary>
    /// Returns the serialized list itself, so callers' changes alter the asset.
    /// </summary>
    public List<Consumable> Items { get { return _items; } }
}
