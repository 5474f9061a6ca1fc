using UnityEngine;

namespace Assets.Scripts.Utils.Variables
{
    /// <summary>
    /// Asset menu entry under Variables/String; all behaviour comes from the base Variable.
    /// </summary>
    [CreateAssetMenu(menuName = "Variables/String")]
    public class StringVariable : Variable<string>
    {
    }
}
