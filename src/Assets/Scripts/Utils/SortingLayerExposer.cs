/*
 * Applies the inspector-set sorting layer name and sorting order to this object's MeshRenderer.
 */
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public class SortingLayerExposer : MonoBehaviour
    {
        public string SortingLayerName = "Default";
        public int SortingOrder;

        // Use this for initialization
        void Awake()
        {
            // This runs once, in Awake, so changing the fields afterward does not update the
            // renderer.
            this.gameObject.GetComponent<MeshRenderer>().sortingLayerName = SortingLayerName;
            this.gameObject.GetComponent<MeshRenderer>().sortingOrder = SortingOrder;
        }
    }
}
