// Stand-in for the parts of the Anima2D skeletal animation package the game uses and does not
// hold itself (Bone2D, Ik2D, SpriteMeshInstance). They keep their colours and solve nothing.
// Written for this project from how the game calls them; not the vendor's code.
using UnityEngine;

namespace Anima2D
{
    public class Bone2D : MonoBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    /// <summary>Solves nothing; it keeps whether it was asked to, for the host to show.</summary>
    public class Ik2D : MonoBehaviour
    {
        public bool Solved { get; private set; }

        public void UpdateIK() => Solved = true;
    }

    public class SpriteMeshInstance : MonoBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }
}
