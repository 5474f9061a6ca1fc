/*
 * Category button in the store grid: paints its image from the assigned category and forwards a
 * press to the store.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.ApparelStore
{
    public class ApparelCategoryComponent : MonoBehaviour
    {
        [SerializeField]
        private Image _image;

        public ApparelStoreController Store { get; set; }

        public ApparelCategory Category { get; set; }

        /// <summary>
        /// The controller assigns Store and Category right after Instantiate, before Start runs, so
        /// both are set by the time this reads them.
        /// </summary>
        private void Start()
        {
            _image.sprite = Category.Thumbnail;
            _image.color = Category.ThumbnailTint;
        }

        public void SelectCategory()
        {
            Store.SelectCategory(Category);
        }
    }
}
