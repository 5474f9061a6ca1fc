/*
 * Pooled list entry for one apparel. Setting Apparel repaints the thumbnail at once, and pressing
 * the entry passes that apparel to the store for preview or equipping.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Unicorn.Apparel;

namespace Assets.Scripts.ApparelStore
{
    public class ApparelListItemComponent : MonoBehaviour
    {
        [SerializeField]
        private Image _image;

        [SerializeField]
        private Apparel _apparel;

        public ApparelStoreController Store { get; set; }

        public Apparel Apparel
        {
            set 
            {
                _apparel = value;
                UpdateUI();
            }
        }

        private void Start()
        {
            // Pooled entries are instantiated without an apparel, so painting waits until the
            // setter supplies one.
            if (_apparel != null)
            {
                UpdateUI();
            }
        }

        private void UpdateUI()
        {
            _image.sprite = _apparel.Thumbnail;
            _image.color = _apparel.ThumbnailTint;
        }

        public void Equip()
        {
            Store.SelectApparel(_apparel);
        }
    }
}
