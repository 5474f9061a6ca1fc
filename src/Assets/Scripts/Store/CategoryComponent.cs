/*
 * A button view for one store category. StoreController sets Category and Store after creating it,
 * Start shows the category sprite, and SelectCategory passes the choice back to the store.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Store
{
    public class CategoryComponent : MonoBehaviour
    {
        [SerializeField]
        private Image _image;

        public StoreController Store
        {
            get; set;
        } 

        public ItemCategory Category {
            get;set;
        }

        private void Start()
        {
            _image.sprite = Category.Sprite;
        }

        public void SelectCategory()
        {
            Store.SelectCategory(Category);
        }
    }
}
