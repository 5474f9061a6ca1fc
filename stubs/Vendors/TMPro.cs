// Stand-in for TextMesh Pro's text components (UI text and text mesh): they keep the text and
// colours they are given.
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

    /// <summary>The text mesh drawn by a MeshRenderer outside a canvas.</summary>
    [RequireComponent(typeof(MeshRenderer))]
    public class TextMeshPro : TMP_Text { }
}
