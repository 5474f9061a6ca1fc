/*
 * Shows a timer asset's remaining seconds as text, at start and after each elapsed second while
 * enabled.
 */
using Assets.Scripts.Utils.TextAdapter;
using UnityEngine;

namespace Assets.Scripts.Minigames.Common.Timer
{
    public class MinigameTimerComponent : MonoBehaviour
    {
		[SerializeField]
		private MinigameTimer _timer;

		private ITextAdapter _text;

		private void OnEnable()
		{
			// Subscribed only while enabled, matched by the removal in OnDisable.
			_timer.OnTimeElapsed += DisplayTime;
		}

		private void OnDisable()
		{
			_timer.OnTimeElapsed -= DisplayTime;
		}

		private void Start()
		{
			_text = TextAdapterFactory.GetAdapter(this);

			DisplayTime();
		}

		private void DisplayTime()
		{
			_text.Text = _timer.Time.ToString();
		}
	}
}
