/*
 * A store product whose reward adds its configured coin amount to the game manager's coin balance
 * once the purchase is confirmed.
 */
using Assets.Scripts.Unicorn;
using Assets.Scripts.Utils;
using UnityEngine;


namespace Assets.Scripts.IAP
{
	[CreateAssetMenu(menuName = "Unicorn/IAP Product/Coins")]
	public class PurchaseCoins : IAPProduct
	{
		[SerializeField]
		private int _coinAmount;

		protected override void Apply()
		{
			Singleton<UnicornGameManager>.Instance.Status.Coins.Add(_coinAmount);
		}
	}
}
