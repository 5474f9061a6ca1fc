using UnityEngine;

namespace Assets.Scripts.Utils.Overlay
{
    /// <summary>
    /// A canvas kept in the OverlayManager's registry while it is enabled.
    /// </summary>
    public class OverlayCanvas : MonoBehaviour
    {
        private void OnEnable()
        {
            OverlayManager.Instance.Register(this);
        }

        private void OnDisable()
        {
            OverlayManager.Instance.DeRegister(this);
        }
    }
}
