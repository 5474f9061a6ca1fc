/*
 * A ScriptableObject asset, made from the Values/Int menu, holding one int set in the Inspector
 * and read-only in code.
 */
using UnityEngine;

namespace Assets.Scripts.Utils {
  [CreateAssetMenu(menuName = "Values/Int")]
  public class IntValue : ScriptableObject {
    [SerializeField] private int _value;
    public int Value { get { return _value; } }
  }
}
