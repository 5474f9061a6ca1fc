/*
 * A float Variable asset, created from the Variables/Float asset menu.
 */
using UnityEngine;

namespace Assets.Scripts.Utils.Variables
{
    [CreateAssetMenu(menuName = "Variables/Float")]
    public class FloatVariable : Variable<float>
    {

    }
}
