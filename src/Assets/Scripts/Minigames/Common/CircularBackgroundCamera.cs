using UnityEngine;

namespace Assets.Scripts.Minigames.Common
{
	public class CircularBackgroundCamera : MonoBehaviour
	{
        public Camera MainCamera;
        public float Speed = 0f;
        public float TopLimit;
        public float ParallaxAmount;

        private Vector3 _initialPosition;
        private float _heightDiff;

        private void Start()
        {
            _initialPosition = transform.position;
            // Stores the vertical gap to the main camera, so the background starts with no offset.
            _heightDiff = MainCamera.transform.position.y - _initialPosition.y;
        }

        void LateUpdate()
        {
            // Speed is used as a Lerp fraction. 0 never moves and 1 snaps each frame. The target Y
            // is the start height plus the camera's rise times ParallaxAmount.
            this.transform.position = Vector3.Lerp(this.transform.position, new Vector3(this.transform.position.x, _initialPosition.y + (MainCamera.transform.position.y - _heightDiff - _initialPosition.y) * ParallaxAmount,
                        this.transform.position.z), Speed);
            
            // Past TopLimit the background wraps to its start, and the gap is measured again from
            // the camera's current height so the loop continues from there.
            if (this.transform.position.y > TopLimit)
            {
                this.transform.position = _initialPosition;
                _heightDiff = MainCamera.transform.position.y - _initialPosition.y;
            }
        }
    }
}
