/*
 * Freezes and restores scaled time by setting Time.timeScale directly, without raising any
 * minigame signal.
 */
using UnityEngine;

namespace Assets.Scripts.Minigames.Common
{
    public class MinigamePauseMenuController : MonoBehaviour
    {
        public void Pause() => Time.timeScale = 0;
        public void Resume() => Time.timeScale = 1;
    }
}
