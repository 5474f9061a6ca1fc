/*
 * Connects the asset-defined products to Unity IAP. Initialization registers each listed product's
 * id and type, stores the controller once the store reports success, and lets purchases start by
 * id. When the store delivers a purchase, ProcessPurchase finds the matching product by id and
 * lets it apply its reward. The controller and extension provider are static, so every instance
 * shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.IAP
{
	public class IAPPurchaseManager : Singleton<IAPPurchaseManager>, IStoreListener
    {
		/// <summary>
		/// Being static, an existing controller makes a later instance skip initialization in
		/// OnAwake.
		/// </summary>
		private static IStoreController m_StoreController;
		private static IExtensionProvider m_StoreExtensionProvider;

        [SerializeField]
		private List<IAPProduct> _products;

		protected override void OnAwake()
		{
			if (m_StoreController == null)
				InitializePurchasing();
		}

		public void InitializePurchasing()
		{
			if (IsInitialized())
				return;

			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			foreach (var product in _products)
			{
				builder.AddProduct(product.Id, product.Type);
			}

			UnityPurchasing.Initialize(this, builder);
		}

		public bool IsInitialized()
		{
			return m_StoreController != null && m_StoreExtensionProvider != null;
		}

		public void BuyProductID(string productId)
		{
			// Before initialization finishes, a request is dropped with no error; afterwards an
			// unknown or unavailable id throws.
			if (IsInitialized())
			{
				Product product = m_StoreController.products.WithID(productId);

				// If the look up found a product for this device's store and that product is ready to be sold ...
				if (product != null && product.availableToPurchase)
				{
					m_StoreController.InitiatePurchase(product);
				}
				// Otherwise ...
				else
				{
					throw new Exception("Product not found: " + productId);
				}
			}
		}

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			m_StoreController = controller;
			m_StoreExtensionProvider = extensions;
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{

		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
		{
			var product = _products.FirstOrDefault(it => it.Id == args.purchasedProduct.definition.id);

			if(product == null)
			{
				throw new Exception("Product not found: " + args.purchasedProduct.definition.id);
			}

			product.OnPurchaseConfirmed();
			// Complete marks the transaction as finished in Unity IAP, after the reward has
			// already been applied.
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			
		}
	}
}
