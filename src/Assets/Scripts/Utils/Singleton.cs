using UnityEngine;

namespace Assets.Scripts.Utils
{
    /// <summary>
    /// Inherit from this base class to create a singleton.
    /// e.g. public class MyClassName : Singleton<MyClassName> { }
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        // Check to see if we're about to be destroyed.
        private static bool _shuttingDown = false;
        private static object _lock = new object();
        private static T _instance;

        /// <summary>
        /// Access singleton instance through this propriety.
        /// </summary>
        public static T Instance
        {
            get
            {
                // Set on quit so that objects torn down afterwards get null instead of spawning a
                // new singleton.
                if (_shuttingDown)
                {
                    Debug.LogWarning(
                        "[Singleton] Instance '" + typeof(T) +
                        "' already destroyed. Returning null.");
                    return null;
                }

                lock (_lock)
                {
                    if (_instance == null)
                    {
                        // Search for existing instance.
                        _instance = (T)FindObjectOfType(typeof(T));

                        // Create new instance if one doesn't already exist.
                        if (_instance == null)
                        {
                            // Need to create a new GameObject to attach the singleton to.
                            var singletonObject = new GameObject();
                            // AddComponent runs Awake at once, which claims the instance and calls
                            // OnAwake before the name is set.
                            _instance = singletonObject.AddComponent<T>();
                            singletonObject.name = typeof(T).ToString() + " (Singleton)";

                            // Make instance persistent.
                            DontDestroyOnLoad(singletonObject);
                        }
                    }

                    return _instance;
                }
            }
            // Lets subclasses replace or clear the stored instance.
            protected set => _instance = value;
        }

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = this as T;
                DontDestroyOnLoad(base.gameObject);
                // OnAwake runs only for the copy that becomes the instance.
                this.OnAwake();
            }
            else if (_instance != (this as T))
            {
                // A later copy destroys its whole GameObject, including any other components on
                // it.
                Destroy(base.gameObject);
            }
        }

        protected virtual void OnAwake()
        {

        }


        private void OnApplicationQuit()
        {
            _shuttingDown = true;
        }
    }
}
