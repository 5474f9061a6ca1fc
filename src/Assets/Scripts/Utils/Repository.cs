/*
 * Loads every asset of type T from the root of all Resources folders.
 */
using UnityEngine;

namespace Assets.Scripts.Utils {
  public static class Repository {
    public static T[] GetAll<T>() where T : ScriptableObject {
      return Resources.LoadAll<T>("");
    }
  }
}
