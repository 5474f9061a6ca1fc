/*
 * A single shared instance that keeps a list of OverlayCanvas objects. The private constructor
 * forces access through Instance, which creates the object lazily, using double-checked locking on
 * _padlock.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Utils.Overlay
{
    public class OverlayManager
    {
        private static OverlayManager _instance = null;

        private static readonly object _padlock = new object();

        public static OverlayManager Instance
        {
            get
            {
                if(_instance == null)
                {
                    lock (_padlock)
                    {
                        if(_instance == null)
                        {
                            _instance = new OverlayManager();
                        }
                    }
                }
                return _instance;
            }
        }
        private List<OverlayCanvas> Overlays = new List<OverlayCanvas>();
        private OverlayManager() { }

        public void Register(OverlayCanvas overlay)
        {
            // No duplicate check is made, so a canvas registered twice appears twice in the list.
            Overlays.Add(overlay);
        }

        public void DeRegister(OverlayCanvas overlay)
        {
            // List.Remove drops only the first matching entry and does nothing when the canvas is
            // absent.
            Overlays.Remove(overlay);
        }
    }
}
