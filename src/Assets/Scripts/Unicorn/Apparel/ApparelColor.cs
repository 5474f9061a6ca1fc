/*
 * Named color asset made from the editor menu: saved data can refer to it through Id, and Main is
 * the tint EquippedApparel writes to meshes.
 */
using UnityEngine;

namespace Assets.Scripts.Unicorn.Apparel
{
  [CreateAssetMenu(menuName = "Unicorn/Apparel/Color")]
  public class ApparelColor : ScriptableObject
  {
    [SerializeField]
    string _id;

    [SerializeField]
    Color _main = Color.white;

    public string Id
    {
      get { return _id; }
    }

    public Color Main
    {
      get { return _main; }
    }
  }
}
