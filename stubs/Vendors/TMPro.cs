// Stand-in for TextMesh Pro's UI text component: it keeps the text and colours it is given.
// Written for this project from how the game calls it; not the vendor's code.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        [field: SerializeField] public string text { get; set; } = "";
        [field: SerializeField] public float fontSize { get; set; } = 36f;
        [field: SerializeField] public Color faceColor { get; set; } = Color.white;
        [field: SerializeField] public Color outlineColor { get; set; } = Color.black;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
