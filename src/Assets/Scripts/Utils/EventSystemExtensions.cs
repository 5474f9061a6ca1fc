/*
 * Reports whether the current mouse position hits anything the event system's raycasters can see.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Assets.Scripts.Utils {
  public static class EventSystemExtensions {
    public static bool IsPointerOverUIObject(this EventSystem eventSystem) {
      // https://answers.unity.com/questions/1128757/eventsystemiscurrentmouseoveruiobject.html
      var eventDataCurrentPosition = new PointerEventData(eventSystem);
      eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
      List<RaycastResult> results = new List<RaycastResult>();
      // The raycast runs on EventSystem.current, and the receiver only seeds the event data. A hit
      // from any registered raycaster returns true.
      EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
      return results.Count > 0;
    }
  }
}
