/*
 * Drives the apparel store screen, which switches between a category grid, an item list and a
 * colour palette panel. Awake builds one button per category and pre-instantiates pools of list
 * entries and colour swatches, sized for the largest category and the longest palette. Later
 * selections only fill, show and hide pooled objects. A selected apparel is always previewed on
 * the equipment target, and it reaches the apparel target only once bought. Purchases go through
 * the shared PurchaseManager, and child components call back here through their Store reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.ApparelStore
{
    using Common.Purchases;
    using Unicorn;
    using Unicorn.Apparel;
    using Unicorn.Apparel.Equipment;
    using Utils;

    public class ApparelStoreController : MonoBehaviour
    {
        [SerializeField]
        private List<ApparelCategory> _categories;

        [SerializeField]
        private UnicornStatus _unicornStatus;

        [SerializeField]
        private UnicornEquipment _unicornEquipment;

        [SerializeField]
        private UnicornApparel _unicornApparel;

        [SerializeField]
        private Categories _category;

        [SerializeField]
        private Items _item;

        [SerializeField]
        private Colors _color;

        [SerializeField]
        private Button _buyButton;

        [SerializeField]
        private Text _purchaseButtonPrice;

        /// <summary>
        /// Pool of list entries, one per apparel of the largest category; SelectCategory reuses it.
        /// </summary>
        private List<ApparelListItemComponent> _items;

        /// <summary>
        /// Pool of colour swatches, sized to the longest palette of any apparel.
        /// </summary>
        private List<ApparelColorComponent> _apparelColorItems;

        private PurchaseManager _purchaseManager;

        /// <summary>
        /// Currently selected apparel. It is null until the first SelectApparel, and Purchase and
        /// ChangeColor act on it.
        /// </summary>
        private Apparel _apparel;

        #region refs

        /// <summary>
        /// Groups the references for one panel. Transform is the panel root that gets toggled,
        /// Content is the parent for instantiated prefabs, and DisplayButton is a button whose
        /// visibility follows the panel state.
        /// </summary>
        [Serializable]
        public class Categories
        {
            [SerializeField]
            public RectTransform _transform;
            [SerializeField]
            public RectTransform _content;
            [SerializeField]
            private ApparelCategoryComponent _prefab;
            [SerializeField]
            private Button _displayButton;

            public RectTransform Transform => _transform;

            public RectTransform Content => _content;

            public ApparelCategoryComponent Prefab => _prefab;

            public Button DisplayButton => _displayButton;
        }

        [Serializable]
        public class Items
        {
            [SerializeField]
            private RectTransform _transform;
            [SerializeField]
            private RectTransform _content;
            [SerializeField]
            private ApparelListItemComponent _prefab;

            public RectTransform Transform => _transform;

            public RectTransform Content => _content;

            public ApparelListItemComponent Prefab => _prefab;
        }

        [Serializable]
        public class Colors
        {
            [SerializeField]
            private Button _displayButton;
            [SerializeField]
            private RectTransform _transform;
            [SerializeField]
            private RectTransform _content;
            [SerializeField]
            private ApparelColorComponent _prefab;

            public Button DisplayButton => _displayButton;

            public RectTransform Transform => _transform;

            public RectTransform Content => _content;

            public ApparelColorComponent Prefab => _prefab;
        }
        #endregion

        private void Awake()
        {
            _purchaseManager = PurchaseManager.Instance;

            if (_categories != null)
            {
                for (int c = 0; c < _categories.Count; c++)
                {
                    var ac = Instantiate<ApparelCategoryComponent>(_category.Prefab, _category.Content);
                    ac.Category = _categories[c];
                    ac.Store = this;
                }
            }

            // instantiate reusable gameObjects now rather than destroying/instantiating them later.

            // list items need to show all available apparel when needed
            var maxApparelCategories = _categories.Max(it => it.Apparels.Count);
            // Max throws on an empty sequence, so at least one category is needed here. Example:
            // categories with 4 and 7 apparels give a pool of 7 list entries.
            _items = new List<ApparelListItemComponent>(maxApparelCategories);

            for (int i = 0; i < maxApparelCategories; i++)
            {
                _items.Add(
                    Instantiate<ApparelListItemComponent>(_item.Prefab, _item.Content)
                );
            }

            // reusable color components need to show 
            // the max color count between any single apparel in all available categories
            var maxColors = _categories.Max(it => it.Apparels.Max(ap => Math.Max(ap.PrimaryColorPalette ? ap.PrimaryColorPalette.Colors.Length : 0,
                                                                                 ap.SecondaryColorPalette ? ap.SecondaryColorPalette.Colors.Length : 0)));
            // Each apparel counts the larger of its primary and secondary palette lengths, and an
            // absent palette counts as 0. For example, palettes of 5 and 3 give 5, and the pool
            // takes the maximum over all apparel.
            _apparelColorItems = new List<ApparelColorComponent>(maxColors);
            for (int i = 0; i < maxColors; i++)
            {
                _apparelColorItems.Add(
                    Instantiate<ApparelColorComponent>(_color.Prefab, _color.Content)
                );
            }

            _buyButton.gameObject.SetActive(false);

            DisplayCategories();
        }

        /// <summary>
        /// Resets to the category grid: only the category panel stays visible, while both display
        /// buttons and the item and colour panels are hidden.
        /// </summary>
        public void DisplayCategories()
        {
            _color.Transform.gameObject.SetActive(false);
            _color.DisplayButton.gameObject.SetActive(false);
            _category.DisplayButton.gameObject.SetActive(false);
            _category.Transform.gameObject.SetActive(true);
            _item.Transform.gameObject.SetActive(false);
        }

        public void SelectCategory(ApparelCategory category)
        {
            _category.DisplayButton.gameObject.SetActive(true);
            _category.Transform.gameObject.SetActive(false);
            _item.Transform.gameObject.SetActive(true);

            // Items are listed by ascending price. The pool is never smaller than this category,
            // because Awake sized it from the same category list.
            var items = category.Apparels.OrderBy(it => it.Price);

            // which items to show
            for (int i = 0; i < category.Apparels.Count; i++)
            {
                var item = _items[i];
                item.gameObject.SetActive(true);
                item.Apparel = items.ElementAt(i);
                item.Store = this;
            }

            // which items to hide
            for (int i = category.Apparels.Count; i < _items.Count; i++)
            {
                // Example: with a pool of 7 and a category of 4, entries 0 to 3 are filled and 4
                // to 6 are hidden, which clears entries left over from a larger category.
                _items[i].gameObject.SetActive(false);
            }
        }

        public void SelectApparel(Apparel apparel)
        {
            // Reselecting the current apparel returns early, so it is neither re-equipped nor are
            // its swatches rebuilt.
            if (_apparel == apparel)
            {
                return;
            }

            _apparel = apparel;

            _apparel.Equip(_unicornEquipment);

            // Only bought apparel reaches the apparel target. Otherwise the buy button shows the
            // price instead.
            if (apparel.IsPurchased)
            {
                _apparel.Equip(_unicornApparel);
                _buyButton.gameObject.SetActive(false);
            }
            else
            {
                _purchaseButtonPrice.text = apparel.Price.ToString();
                _buyButton.gameObject.SetActive(true);
            }
            
            // The palette button appears only for apparel whose primary colour can change, and the
            // swatches are refilled only in that case.
            _color.DisplayButton.gameObject.SetActive(apparel.CanChangePrimaryColor);

            if (_apparel.CanChangePrimaryColor)
            {
                // Fills one swatch per primary colour and hides the rest of the pool. The pool
                // covers the longest palette, so the index stays in range.
                for (int i = 0; i < _apparel.PrimaryColorPalette.Colors.Length; i++)
                {
                    var item = _apparelColorItems[i];
                    item.gameObject.SetActive(true);
                    item.SetColor(_apparel.PrimaryColorPalette.Colors[i]);
                    item.Store = this;
                }

                for (int i = _apparel.PrimaryColorPalette.Colors.Length; i < _apparelColorItems.Count; i++)
                {
                    _apparelColorItems[i].gameObject.SetActive(false);
                }
            }
        }

        public void Purchase()
        {
            // The callback runs once the PurchaseManager approves, either at once when coins
            // suffice or after a coin pack is bought.
            _purchaseManager.Purchase(_apparel, () =>
            {
                _apparel.Equip(_unicornApparel);
                _buyButton.gameObject.SetActive(false);
            });
        }

        public void ToggleColorPalette()
        {
            // activeInHierarchy is also false while a parent is hidden, and in that case this call
            // opens the palette. The item list shows whenever the palette is hidden, and the
            // category grid is always hidden.
            var display = !_color.Transform.gameObject.activeInHierarchy;
            _color.Transform.gameObject.SetActive(display);
            _category.Transform.gameObject.SetActive(false);
            _item.Transform.gameObject.SetActive(!display);
        }

        public void ChangeColor(ApparelColor color)
        {
            // The preview always takes the colour, while the apparel target is recoloured only for
            // bought apparel, as in SelectApparel.
            _apparel.ChangePrimaryColor(_unicornEquipment, color);

            if (_apparel.IsPurchased)
            {
                _apparel.ChangePrimaryColor(_unicornApparel, color);
            }
        }
    }
}
