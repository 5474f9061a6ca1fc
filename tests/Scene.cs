using System.Linq;
using System.Reflection;
using Assets.Scripts.IAP;
using Assets.Scripts.Unicorn;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Tests
{
    /// <summary>Starts one of the player's scenes as a new play session.</summary>
    public static class Scene
    {
        private const BindingFlags Statics = BindingFlags.NonPublic | BindingFlags.Static;

        public static void Start(string name, string data = null, SystemLanguage language = SystemLanguage.English, int seed = 1)
        {
            // Unity reloads the scripts' statics between play sessions: no singleton is left shut
            // down by an earlier quit, and the billing store is initialised again.
            foreach (var type in typeof(UnicornGameManager).Assembly.GetTypes().Select(t => t.BaseType))
            {
                if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Singleton<>)) type.GetField("_shuttingDown", Statics).SetValue(null, false);
            }
            typeof(IAPPurchaseManager).GetField("m_StoreController", Statics).SetValue(null, null);
            typeof(IAPPurchaseManager).GetField("m_StoreExtensionProvider", Statics).SetValue(null, null);
            Player.Game.Start(name, data ?? Home.Home.NewDataFolder(), language, seed);
        }

        /// <summary>Presses the button at a path as the player's screen shows it.</summary>
        public static bool Press(string path) => Host.Press(Player.ScreenText.Find(path));
    }
}
