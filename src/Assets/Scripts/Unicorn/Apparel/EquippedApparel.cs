/*
 * Component on an apparel model that tints two groups of Anima2D sprite meshes, main and
 * secondary. It remembers the last primary and secondary color, so Start can apply colors that
 * were set before the object's first frame. White is both the starting value and the value used on
 * clear.
 */
using Anima2D;

using UnityEngine;

namespace Assets.Scripts.Unicorn.Apparel
{
  public class EquippedApparel : MonoBehaviour
  {
    [SerializeField]
    SpriteMeshInstance[] _mainMesh;

    [SerializeField]
    SpriteMeshInstance[] _secondaryMesh;

    Color _primaryColor = Color.white;
    Color _secondaryColor = Color.white;

    void Start() {
      SetMeshColor(_mainMesh, _primaryColor);
      SetMeshColor(_secondaryMesh, _secondaryColor);
    }

    /// <summary>
    /// Sets every instance in the array to the same color, so the array must not be null.
    /// </summary>
    protected void SetMeshColor(SpriteMeshInstance[] mesh, Color color) {
      for (int i = 0; i < mesh.Length; i++) {
        mesh[i].color = color;
      }
    }

    public void SetPrimaryColor(ApparelColor color) {
      _primaryColor = color.Main;
      SetMeshColor(_mainMesh, color.Main);
    }

    public void ClearPrimaryColor() {
      _primaryColor = Color.white;
      SetMeshColor(_mainMesh, _primaryColor);
    }

    public void SetSecondaryColor(ApparelColor color) {
      _secondaryColor = color.Main;
      SetMeshColor(_secondaryMesh, color.Main);
    }

    public void ClearSecondaryColor() {
      _secondaryColor = Color.white;
      SetMeshColor(_secondaryMesh, _secondaryColor);
    }
  }
}
