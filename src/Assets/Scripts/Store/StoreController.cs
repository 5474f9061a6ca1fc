/*
 * Builds the store UI. Awake creates one CategoryComponent per category and a pool of
 * ItemComponents sized to the largest category, then opens the category view. SelectCategory
 * switches to the item view, fills pool slots in order with the chosen category's items and hides
 * the slots left over. DisplayCategories switches back. Purchases are passed to
 * PurchaseManager.Instance, which is fetched at the end of Awake.
 */
using Assets.Scripts.Common.Purchases;
using Assets.Scripts.Unicorn;
using Assets.Scripts.Utils;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Store
{
    public class StoreController : MonoBehaviour
    {
        [SerializeField]
        private UnicornStatus _unicornStatus;

        [SerializeField]
        private List<ItemCategory> _categories;

        [SerializeField]
        private RectTransform _categoriesTransform;

        [SerializeField]
        private CategoryComponent _categoryPrefab;

        [SerializeField]
        private RectTransform _itemsTransform;

        [SerializeField]
        private RectTransform _itemsContentTransform;

        [SerializeField]
        private ItemComponent _itemPrefab;

        [SerializeField]
        private Button _displayCategoriesButton;

        private PurchaseManager _purchaseManager;
        private List<ItemComponent> _items;

        private void Awake()
        {
            if(_categories != null)
            {
                for(int i = 0; i < _categories.Count; i++)
                {
                    var categoryComponent = Instantiate(_categoryPrefab, _categoriesTransform);
                    categoryComponent.Category = _categories[i];
                    categoryComponent.Store = this;
                }
            }

            // Linq Max throws on an empty sequence, so _categories needs at least one entry.
            int maxItems = _categories.Max(it => it.Items.Count);
            // For example, categories with 3, 7 and 5 items give a pool of 7 item views, which is
            // enough for any one of them.
            _items = new List<ItemComponent>(maxItems);
            for(int i = 0; i < maxItems; i++)
            {
                _items.Add(Instantiate(_itemPrefab, _itemsContentTransform));
            }

            // The store opens on the category list, with the back button and the item panel
            // hidden.
            DisplayCategories();
            _purchaseManager = PurchaseManager.Instance;
        }

        public void DisplayCategories()
        {
            // Setup active states according to selected values
            _displayCategoriesButton.gameObject.SetActive(false);
            _categoriesTransform.gameObject.SetActive(true);
            _itemsTransform.gameObject.SetActive(false);
        }

        public void SelectCategory(ItemCategory category)
        {
            // Setup active states according to selected values
            _displayCategoriesButton.gameObject.SetActive(true);
            _categoriesTransform.gameObject.SetActive(false);
            _itemsTransform.gameObject.SetActive(true);

            // The category's item count must not exceed the pool size, which holds for every
            // category present at Awake. For example, a 5-item category fills and shows slots 0 to
            // 4, and the next loop hides slots 5 and 6.
            for(int i = 0; i < category.Items.Count; i++)
            {
                var itemComp = _items[i];
                itemComp.gameObject.SetActive(true);
                // Assigning Item again resubscribes the reused view and refreshes every field in
                // it.
                itemComp.Item = category.Items[i];
                itemComp.Store = this;
            }
            for (int i = category.Items.Count; i < _items.Count; i++)
            {
                _items[i].gameObject.SetActive(false);
            }
        }

        public void Purchase(Consumable item)
        {
            _purchaseManager.Purchase(item);
        }
    }
}
