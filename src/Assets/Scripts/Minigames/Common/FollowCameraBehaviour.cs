/*
 * Eases this object's Y toward a target's Y plus a fixed offset every late frame, leaving X and Z
 * alone, and can hold still until the target climbs above a minimum height.
 */
using UnityEngine;

namespace Assets.Scripts.Minigames.Common
{
    public class FollowCameraBehaviour : MonoBehaviour
    {
        public GameObject ObjectToFollow;
        public bool Following { get; set; }

    #region Private Vars
        private Vector3 offset;

        public float Smooth;

        public bool useMinHeightToFollow;
        public float minHeightToFollow;

    #endregion
        private void Start()
        {
            Following = true;
            if (!useMinHeightToFollow)
            {
                offset = transform.position - ObjectToFollow.transform.position;
                return;
            }
            // Here the offset is measured from the minimum height, so when following starts the
            // object sits at its starting Y while the target is exactly at minHeightToFollow.
            offset = transform.position - new Vector3(0, minHeightToFollow, 0);
        }

        void LateUpdate()
        {
            if(Following)
            {
                if (useMinHeightToFollow && minHeightToFollow >= ObjectToFollow.transform.position.y)
                    return;

                Vector3 moveVector = new Vector3(transform.position.x, ObjectToFollow.transform.position.y + offset.y, transform.position.z);

                transform.position = Vector3.Lerp(transform.position, moveVector, Smooth);
            }
        }
    }
}
