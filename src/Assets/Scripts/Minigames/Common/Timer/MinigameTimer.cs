/*
 * A countdown asset. Reset loads the configured seconds. Each ReduceOneSecond call decrements the
 * time, notifies listeners, and signals the end once the time reaches zero.
 */
using UnityEngine;
using System;
using Assets.Scripts.Utils.Events;

namespace Assets.Scripts.Minigames.Common.Timer
{
    [CreateAssetMenu(menuName = "Unicorn/Minigame/Timer")]
	public class MinigameTimer : ScriptableObject
	{
		[SerializeField]
		private int _time;
		[SerializeField]
		private GameEvent _endGameEvent;

		public int Time { get; protected set; }

		public event Action OnTimerEnded;
		public event Action OnTimeElapsed;

		public void Reset()
		{
			Time = _time;
		}

		public void ReduceOneSecond()
		{
			Time--;

			OnTimeElapsed?.Invoke();

			// Fires again on every later call, since Time keeps falling below zero.
			if (Time <= 0)
			{
				OnTimerEnded?.Invoke();
			}
		}
	}
}
