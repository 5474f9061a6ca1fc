/*
 * Hides the Hearts objects one per LooseLife call, in array order. Calls after the last heart
 * change nothing.
 */
using UnityEngine;
namespace Assets.Scripts.Minigames.TetrisTower
{
    public class HeartsController : MonoBehaviour
    {
        public GameObject[] Hearts;

        private int _index;

        public void LooseLife()
        {
            if(_index < Hearts.Length)
            {
                Hearts[_index++].SetActive(false);
            }
        }
    }
}
