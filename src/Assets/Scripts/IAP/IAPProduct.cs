/*
 * Defines a store product as an asset. Purchase hands its id to the purchase manager. When the
 * manager confirms the sale, OnPurchaseConfirmed applies the subclass reward and then runs the
 * pending callback once.
 */
using Assets.Scripts.Utils;
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.IAP
{
	public abstract class IAPProduct : ScriptableObject
	{
		[SerializeField]
		private string _id;
		[SerializeField]
		private ProductType _type;

		private Action _callback;

		public string Id => _id;
		public ProductType Type => _type;

		public void Purchase()
		{
			Singleton<IAPPurchaseManager>.Instance.BuyProductID(_id);
		}

		public void Purchase(Action callback)
		{
			// Overwrites any callback still pending from an earlier call.
			_callback = callback;

			Purchase();
		}

		internal void OnPurchaseConfirmed()
		{
			Apply();

			_callback?.Invoke();
			_callback = null;
		}

		protected abstract void Apply();
	}
}
