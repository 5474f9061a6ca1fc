/*
 * Editor-created store category asset that holds a thumbnail sprite, the tint for that sprite, and
 * the apparel list the store shows when the category is picked.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Unicorn.Apparel;

namespace Assets.Scripts.ApparelStore
{
    [CreateAssetMenu(menuName = "Unicorn/Apparel Store/Category")]
    public class ApparelCategory : ScriptableObject
    {
        [SerializeField]
        private Sprite _thumbnail;

        [SerializeField]
        private Color _thumbnailTint;

        [SerializeField]
        private List<Apparel> _apparels;

        public Sprite Thumbnail => _thumbnail;

        public Color ThumbnailTint => _thumbnailTint;

        public List<Apparel> Apparels => _apparels;
    }
}
