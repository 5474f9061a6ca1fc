/*
 * Shows the observed integer variable as text, writing it once at start and again on each change
 * notification.
 */
using Assets.Scripts.Utils.TextAdapter;
using Assets.Scripts.Utils.Variables;

namespace Assets.Scripts.Minigames.Common.Score
{
    public class IntegerScoreObserverText : IntegerVariableObserver
	{
		private ITextAdapter _textAdapter;

		private void Start()
		{
			_textAdapter = TextAdapterFactory.GetAdapter(this);

			_textAdapter.Text = Variable.Value.ToString();
		}

		public override void OnChange(int value)
		{
			// Reads the variable itself; the passed value is not used.
			_textAdapter.Text = Variable.Value.ToString();
		}
	}
}
