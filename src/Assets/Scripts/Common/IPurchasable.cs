using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// Something bought with coins: its price, the picture the purchase dialog shows, and what
    /// buying it does.
    /// </summary>
    public interface IPurchasable
    {
        int Price { get; }
        Sprite Thumbnail { get; }
        Color ThumbnailTint { get; }
        void Purchase();
    }
}
