/*
 * An integer Variable asset whose helpers assign through Value, so observers are notified.
 */
using UnityEngine;

namespace Assets.Scripts.Utils.Variables
{
    [CreateAssetMenu(menuName = "Variables/Integer")]
    public class IntegerVariable : Variable<int>
    {
        public void Add(int amount)
        {
            // For example, with Value 3, Add(2) sets Value to 5 and observers receive 5.
            Value += amount;
        }

        public void Clear()
        {
            Value = 0;
        }
    }
}
