/*
 * Saves the game through the shared game manager before asking the application to quit, so
 * progress is written first.
 */
using Assets.Scripts.Unicorn;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Home
{
    public class ApplicationQuit : MonoBehaviour
    {
        public void Quit()
        {
            Singleton<UnicornGameManager>.Instance.SaveGame();
            Application.Quit();
        }
    }
}
