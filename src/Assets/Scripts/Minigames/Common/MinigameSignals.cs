/*
 * Static minigame lifecycle events, each with a helper that raises it only when it has
 * subscribers. Because the events are static, subscriptions last until they are removed.
 */
using System;

namespace Assets.Scripts.Minigames.Common
{
	public class MinigameSignals
	{
		public static event Action OnPause;
		public static event Action OnResume;

		public static event Action OnStart;
		public static event Action OnEnd;

		public static void Start() => OnStart?.Invoke();
		public static void End() => OnEnd?.Invoke();
		public static void Pause() => OnPause?.Invoke();
		public static void Resume() => OnResume?.Invoke();
	}
}
