/*
 * Swatch button for one palette colour: shows the colour's Main value and, when pressed, asks the
 * store to apply that colour to the selected apparel.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Unicorn.Apparel;

namespace Assets.Scripts.ApparelStore
{
    public class ApparelColorComponent : MonoBehaviour
    {
        [SerializeField]
        private Image _image;

        public ApparelColor Color { get; protected set; }

        public ApparelStoreController Store { get; set; }

        private void Start()
        {
            _image.color = Color.Main;
        }

        /// <summary>
        /// The store calls this to reuse a pooled swatch for another palette entry.
        /// </summary>
        public void SetColor(ApparelColor color)
        {
            Color = color;
            _image.color = Color.Main;
        }

        public void SelectApparelColor()
        {
            Store.ChangeColor(Color);
        }
    }
}
