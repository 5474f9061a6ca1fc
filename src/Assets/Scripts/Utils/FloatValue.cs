/*
 * A ScriptableObject asset, made from the Values/Float menu, holding one float set in the
 * Inspector and read-only in code.
 */
using UnityEngine;

namespace Assets.Scripts.Utils {
  [CreateAssetMenu(menuName = "Values/Float")]
  public class FloatValue : ScriptableObject {
    [SerializeField] private float _value;
    public float Value { get { return _value; } }
  }
}
