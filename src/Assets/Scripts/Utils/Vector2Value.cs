/*
 * A read-only Vector2 asset whose value is set in the inspector and exposed without a setter.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    [CreateAssetMenu(menuName = "Values/Vector2")]
    public class Vector2Value : ScriptableObject
    {
        [SerializeField] private Vector2 _value;

        public Vector2 Value => _value;
    }
}
