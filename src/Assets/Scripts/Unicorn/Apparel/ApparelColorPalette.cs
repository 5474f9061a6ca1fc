/*
 * Editor-made list of ApparelColor choices; ColoredApparel.Equip uses its first entry as the
 * default color.
 */
using UnityEngine;

namespace Assets.Scripts.Unicorn.Apparel
{
  [CreateAssetMenu(menuName = "Unicorn/Apparel/Color Palette")]
  public class ApparelColorPalette : ScriptableObject
  {
    [SerializeField]
    ApparelColor[] _colors;
    
    public ApparelColor[] Colors
    {
      get { return _colors; }
    }
  }
}
