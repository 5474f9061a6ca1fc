// Stand-in for Unity's runtime services the game calls: Time, Debug, Application, Resources,
// JsonUtility (System.Text.Json over public fields), SystemInfo, Screen and SceneManager.
// Written for this project; not Unity's code.
using System;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }

        internal static void BeginFrame(float dt)
        {
            unscaledDeltaTime = dt;
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void SetDelta(float dt) => deltaTime = dt;
    }

    public static class Debug
    {
        public static void LogWarning(object message) => Host.Log?.WriteLine("warning: " + message);
        public static void LogError(object message) => Host.Log?.WriteLine("error: " + message);

        public static void LogException(Exception exception)
        {
            Host.Errors.Add(exception);
            Host.Log?.WriteLine("exception: " + exception.GetType().Name + ": " + exception.Message);
        }
    }

    public static class Application
    {
        /// <summary>
        /// The data path and the persistent data path share one folder under the working directory,
        /// unlike Unity, where they are separate folders.
        /// </summary>
        public static string dataPath { get; set; } = System.IO.Path.Combine(Environment.CurrentDirectory, "data");
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(Environment.CurrentDirectory, "data");
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() => Host.RequestQuit();
    }

    public static class Resources
    {
        /// <summary>
        /// The path is ignored and every host resource of type T is returned, unlike Unity, which
        /// loads only from that folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object => Host.Resources.OfType<T>().ToArray();
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Public properties are written and read too, and private [SerializeField] fields are not,
        /// unlike Unity, which uses public and [SerializeField] fields only.
        /// </summary>
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), Options);

        public static T FromJson<T>(string json)
        {
            var result = JsonSerializer.Deserialize<T>(json, Options);
            if (result != null) Host.FillSerialized(result);
            return result;
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The same on every device, unlike Unity's per-device identifier.
        /// </summary>
        public static string deviceUniqueIdentifier => "stand-in-device";
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static float dpi { get; set; } = 160f;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        public static Scene GetActiveScene() => new Scene(Host.ActiveSceneName);
        public static void LoadScene(string sceneName) => Host.RequestScene(sceneName);

        internal static void RaiseLoaded(Scene scene) => Host.Catch(() => sceneLoaded?.Invoke(scene, LoadSceneMode.Single));
        internal static void RaiseUnloaded(Scene scene) => Host.Catch(() => sceneUnloaded?.Invoke(scene));
    }
}
