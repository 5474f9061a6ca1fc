using UnityEngine;
using UnityEngine.UI;

public class ScoreController : MonoBehaviour
{
	Text _text;
	public GameObject Model;
	private ModelHolder _model;
	// Start is called before the first frame update
	void Start()
	{
		_model = Model.GetComponent<ModelHolder>();
		_text = GetComponent<Text>();
		_model.Board.OnMoveEnd += ChangeScore;
	}

	/// <summary>
	/// Runs only after a move ends, so the text stays as authored until the first move.
	/// </summary>
	private void ChangeScore()
	{
		_text.text = _model.Board.Score.Amount.ToString();
	}
}
