/*
 * Shows one Consumable in the store: its sprite, food, happiness and energy stats, price and
 * quantity. StoreController reuses each instance across categories by assigning Item again. The
 * setter moves the OnQuantityChange subscription from the old item to the new one, so the quantity
 * label follows the shown item. Purchase passes the item to the store.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Unicorn;

namespace Assets.Scripts.Store { 
    public class ItemComponent : MonoBehaviour
    {
        [SerializeField]
        private Image _image;
        [SerializeField]
        private Text _foodAmount;
        [SerializeField]
        private Text _hapinessAmount;
        [SerializeField]
        private Text _energyAmount;
        [SerializeField]
        private Text _price;
        [SerializeField]
        private Text _quantity;

        public StoreController Store {
            get;
            set;
        }

        /// <summary>
        /// The value must not be null, because the setter subscribes to it directly.
        /// </summary>
        public Consumable Item {
            set 
            {
                // This unsubscribes from the previous item, so a reused view stops updating from
                // an item it no longer shows.
                if(_item != null)
                {
                    _item.OnQuantityChange -= UpdateQuantityDisplay;
                }
                _item = value; 
                _item.OnQuantityChange += UpdateQuantityDisplay;
                SetItemFields();
            }
        }
        private Consumable _item;

        private void OnDisable()
        {
            if (_item != null)
            {
                // Nothing subscribes again on enable. Live quantity updates resume only when Item
                // is assigned again, which StoreController.SelectCategory does.
                _item.OnQuantityChange -= UpdateQuantityDisplay;
            }
        }    
        
        protected void SetItemFields()
        {
            _image.sprite = _item.Sprite;
            // Keeps sprites of different shapes from being stretched to fill the image rect.
            _image.preserveAspect = true;
            _foodAmount.text = _item.Stats.Food.ToString();
            _hapinessAmount.text = _item.Stats.Happiness.ToString();
            _energyAmount.text = _item.Stats.Energy.ToString();
            _price.text = _item.Price.ToString();
            _quantity.text = _item.Quantity.ToString();
        }

        /// <summary>
        /// This runs from the item's OnQuantityChange event and refreshes only the quantity label.
        /// </summary>
        protected void UpdateQuantityDisplay()
        {
            _quantity.text = _item.Quantity.ToString();
        }

        public void Purchase()
        {
            Store.Purchase(_item);
        }
    }
}
