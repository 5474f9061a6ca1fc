/*
 * Copies the current frame's Input.touches into a new list on each call, so callers can change the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utils.TouchUtil
{
    public class TouchProxy
    {
        private static TouchCreator lastFakeTouch = null;

        public static List<Touch> GetTouches()
        {
            var touches = new List<Touch>();

            touches.AddRange(Input.touches);

            return touches;
        }
    }
}
