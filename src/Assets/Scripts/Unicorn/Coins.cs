/*
 * A serializable coin balance. Add and Take both change the amount and raise the same earned event
 * when one is assigned.
 */
using System;
using UnityEngine;
using Assets.Scripts.Utils.Events;

namespace Assets.Scripts.Unicorn
{
	[Serializable]
	public class Coins
	{
		[SerializeField]
		private int _amount;

		public GameEvent OnCoinsEarned;

		public int Amount
		{
			get
			{
				return _amount;
			}

			// Setting Amount directly raises no event.
			internal set
			{
				_amount = value;
			}
		}

		public void Add(int amount)
		{
			_amount = _amount + amount;

			if(OnCoinsEarned != null)
			{
				OnCoinsEarned.Raise();
			}
		}

		public void Take(int amount)
		{
			// There is no lower bound, so taking more than the balance leaves it negative.
			_amount = _amount - amount;

			if (OnCoinsEarned != null)
			{
				OnCoinsEarned.Raise();
			}
		}
	}
}
