/*
 * A score asset for a minigame. Add changes the score, clamps it at zero and raises a change
 * event. GetTier and Coins derive a tier index and a coin payout from the current score.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Minigames.Common.Score
{
	public struct ScoreChangedEventArgs
	{
		public int Previous { get; set; }
		public int Current { get; set; }
		public int Amount { get; set; }

		/// <summary>
		/// The parameter order differs from the property order; Add passes them by name.
		/// </summary>
		public ScoreChangedEventArgs(int current, int amount, int previous)
		{
			Previous = previous;
			Current = current;
			Amount = amount;
		}
	}

	[CreateAssetMenu(menuName = "Unicorn/Minigame/Score")]
	public class MinigameScore : ScriptableObject
	{
		[Serializable]
		public class ScoreTier
		{
			[SerializeField]
			private int _score;

			public int Score => _score;
		}

		[SerializeField]
		private int _scoreToCoinDivisor;

		[SerializeField]
		private ScoreTier _scoreTierOne;

		[SerializeField]
		private ScoreTier _scoreTierTwo;

		[SerializeField]
		private ScoreTier _scoreTierThree;


		public int Score { get; protected set; }

		public event Action<ScoreChangedEventArgs> OnScoreChanged;

		public void Reset()
		{
			// Raises no OnScoreChanged event.
			Score = 0;
		}

		public void Add(int amount)
		{
			int previous = Score;
			Score += amount;

			// E.g. Score 3 and Add(-5) give Score 0, and the event reports amount -5 and previous
			// 3.
			if (Score < 0)
			{
				Score = 0;
			}

			var args = new ScoreChangedEventArgs(
				current: Score,
				amount: amount,
				previous: previous
			);

			OnScoreChanged?.Invoke(args);
		}

		public int GetTier()
		{
			var tiers = new int[] {
				_scoreTierOne.Score,
				_scoreTierTwo.Score,
				_scoreTierThree.Score,
			};

			// Returns the index of the first threshold above the score, or 3 if there is none.
			// With thresholds 10, 20 and 30, a score of 15 gives 1 and a score of 30 gives 3.
			for (int i = 0; i < tiers.Length; i++)
			{
				if (tiers[i] > Score)
				{
					return i;
				}
			}

			return tiers.Length;
		}

		/// <summary>
		/// Integer division drops the remainder, so 57 with a divisor of 10 gives 5; a divisor of 0
		/// throws.
		/// </summary>
		public int Coins => Score / _scoreToCoinDivisor;

	}
}
