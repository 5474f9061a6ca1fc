/*
 * An inventory item asset with a price, a sprite and stat changes. Its quantity changes through
 * Add, Take and Purchase. Each change is announced through an instance event and a static event
 * shared by all consumables.
 */
using Assets.Scripts.Common;
using System;
using UnityEngine;

namespace Assets.Scripts.Unicorn
{
    [CreateAssetMenu(menuName = "Unicorn/Consumable")]
	public class Consumable : ScriptableObject, IPurchasable
    {
        [SerializeField]
		private string _id;

		[SerializeField]
		private Sprite _sprite;

		[SerializeField]
		private PrimaryStatsDifferential _stats;

		[SerializeField]
		private int _price;

		public string Id => _id;
		public Sprite Sprite => _sprite;
		public PrimaryStatsDifferential Stats => _stats;
		public int Price => _price;

		public int Quantity { get; internal set; }
		public bool Unlocked { get; internal set; }

		public Sprite Thumbnail => _sprite;
		public Color ThumbnailTint => Color.white;

		public event Action OnQuantityChange;

		public static event Action QuantityChanged;

		public void Add(int quantity)
		{
			Quantity += quantity;

			// A change that would go negative is undone before throwing, so Quantity is left as it
			// was and no event fires. E.g. Quantity 0 and Take(2) throws and leaves 0.
			if(Quantity < 0)
			{
				Quantity -= quantity;
				throw new Exception();
			}

			OnQuantityChange?.Invoke();
			QuantityChanged?.Invoke();
		}

		public void Take(int quantity = 1)
		{
			Add(-quantity);

			// These events fire in addition to the ones already raised inside Add.
			OnQuantityChange?.Invoke();
			QuantityChanged?.Invoke();
		}

		public void Purchase()
		{
			// Buying adds a single unit.
			Add(1);
		}
	}
}
