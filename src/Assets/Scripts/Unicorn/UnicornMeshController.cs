using System.Collections.Generic;
using Anima2D;
using UnityEngine;

namespace Assets.Scripts.Unicorn
{
    /// <summary>
    /// Keeps the unicorn's sprite meshes: the dirt overlay whose alpha follows hygiene, and the one
    /// list of body and apparel meshes gathered after apparel is equipped.
    /// </summary>
    public class UnicornMeshController : MonoBehaviour
    {
        [SerializeField] private SpriteMeshInstance[] _dirtMeshes;

        private List<SpriteMeshInstance> _meshes = new List<SpriteMeshInstance>();

        /// <summary>
        /// Only the alpha changes; each mesh keeps its colour.
        /// </summary>
        public void UpdateDirtMeshesAlpha(float alpha)
        {
            for (int i = 0; i < _dirtMeshes.Length; i++)
            {
                var color = _dirtMeshes[i].color;
                color.a = alpha;
                _dirtMeshes[i].color = color;
            }
        }

        /// <summary>
        /// Gathers the meshes under the unicorn, including those of apparel just instantiated in
        /// its slots.
        /// </summary>
        public void Combine()
        {
            _meshes.Clear();
            _meshes.AddRange(GetComponentsInChildren<SpriteMeshInstance>(true));
        }
    }
}
