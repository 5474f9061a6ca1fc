/*
 * Coin purchase dialog for any IPurchasable. Purchase records the item and a follow-up callback.
 * It completes at once when the unicorn has enough coins, and otherwise opens the dialog showing
 * the item's thumbnail. Buying a coin pack closes the dialog and completes the pending purchase.
 * Only one purchase is pending at a time, because each call replaces it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.IAP;
using Assets.Scripts.Unicorn;
using Assets.Scripts.Utils;

namespace Assets.Scripts.Common.Purchases
{
    public class PurchaseManager : Singleton<PurchaseManager>
    {
        [SerializeField]
        private UnicornStatus _unicorn;

        [SerializeField]
        private Image _image;

        [SerializeField]
        private PurchaseCoins _coins1;

        [SerializeField]
        private PurchaseCoins _coins2;

        private Transform _content;

        private IPurchasable _purchasable;

        private Action _then;


        protected override void OnAwake()
        {
            // The first child is the dialog panel, hidden until a purchase lacks coins.
            _content = transform.GetChild(0);
            _content.gameObject.SetActive(false);
        }

        public void Purchase(IPurchasable purchasable, Action then = null)
        {
            _purchasable = purchasable;
            _then = then;

            if (_unicorn.Coins.Amount >= purchasable.Price)
            {
                Approved();
                return;
            }

            _content.gameObject.SetActive(true);

            _image.sprite = purchasable.Thumbnail;
            _image.color = purchasable.ThumbnailTint;
            _then = then;
        }

        /// <summary>
        /// Marks the item bought, passes its price to Coins.Take, then runs the stored callback, if
        /// any.
        /// </summary>
        protected void Approved()
        {
            _purchasable.Purchase();
            _unicorn.Coins.Take(_purchasable.Price);

            _then?.Invoke();
        }

        public void Cancel()
        {
            _content.gameObject.SetActive(false);
        }

        public void BuyCoins1()
        {
            _coins1.Purchase(() =>
            {
                _content.gameObject.SetActive(false);
                Approved();
            });
        }

        public void BuyCoins2()
        {
            _coins2.Purchase(() =>
            {
                _content.gameObject.SetActive(false);
                Approved();
            });
        }
    }
}
