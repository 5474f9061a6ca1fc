/*
 * Returns the GameObject's component of type T, adding one first when GetComponent finds none.
 */
using UnityEngine;

namespace Assets.Scripts.Utils {
  public static class ExtentionMethods {

    public static T GetOrAddComponent<T>(this GameObject child) where T : Component {
      T result = child.GetComponent<T>();
      if (result == null) {
        result = child.AddComponent<T>();
      }
      return result;
    }

  }
}
