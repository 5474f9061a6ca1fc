/*
 * Displays a score asset's value as text. It sets the text at start and updates it from each
 * change event while enabled.
 */
using Assets.Scripts.Utils.TextAdapter;
using UnityEngine;

namespace Assets.Scripts.Minigames.Common.Score
{
    public class MinigameScoreComponent : MonoBehaviour
    {
        [SerializeField]
        private MinigameScore _score;

		private ITextAdapter _textAdapter;

		private void OnEnable()
		{
			// Paired with the removal in OnDisable, so a disabled component gets no updates from
			// the shared asset.
			_score.OnScoreChanged += OnChange;
		}

		private void OnDisable()
		{
			_score.OnScoreChanged -= OnChange;
		}

		private void Start()
		{
			_textAdapter = TextAdapterFactory.GetAdapter(this);
			_textAdapter.Text = _score.Score.ToString();
		}

		private void OnChange(ScoreChangedEventArgs args)
		{
			_textAdapter.Text = args.Current.ToString();
		}
	}
}
