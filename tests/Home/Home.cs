/*
 * Boots the Home scene through Scene.Start and looks up its single UnicornGameManager, so each
 * Home test starts from a booted scene. NewDataFolder gives each caller its own save folder under
 * the temp path. Text reads a label whether it is a UI Text or a TextMesh Pro text.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Unicorn;
using UnityEngine;

namespace Tests.Home
{
    /// <summary>Starts the player's Home scene on a fresh data folder.</summary>
    public static class Home
    {
        /// <summary>
        /// The GUID in N format, 32 hex digits, keeps folders from separate calls apart.
        /// </summary>
        public static string NewDataFolder() => Path.Combine(Path.GetTempPath(), "unicorn-tests", Guid.NewGuid().ToString("N"));

        public static UnicornGameManager Start(string data = null, SystemLanguage language = SystemLanguage.English)
        {
            Scene.Start("Home", data, language);
            return Manager;
        }

        /// <summary>
        /// Single throws if the scene has no manager or more than one.
        /// </summary>
        public static UnicornGameManager Manager => Host.LiveComponents().OfType<UnicornGameManager>().Single();

        /// <summary>
        /// Tries UnityEngine.UI.Text first and falls back to TMP_Text when that component is
        /// absent.
        /// </summary>
        public static string Text(string name) => Host.Find(name).GetComponent<UnityEngine.UI.Text>()?.text ?? Host.Find(name).GetComponent<TMPro.TMP_Text>().text;

        public static Animator Unicorn => Host.Find("Unicorn").GetComponent<Animator>();
    }
}
