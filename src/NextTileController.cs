/*
 * Shows the board's upcoming tile as three layered images and refreshes them after every move.
 */
using UnicornPet.Model.ThreeInLine;
using UnityEngine;
using UnityEngine.UI;

public class NextTileController : MonoBehaviour
{
	public Image Outter;
	public Image Inner;
	public Image Center;
	public GameObject Model;
	private ModelHolder _model;

	public void Start()
	{
		_model = Model.GetComponent<ModelHolder>();
		SetColors();
		_model.Board.OnMoveEnd += SetColors;
	}

	public void SetColors()
	{
		var tile = _model.Board.Next;
		SetColor(Outter, tile.Colors[0]);
		SetColor(Inner, tile.Colors[1]);
		SetColor(Center, tile.Colors[2]);
	}
	public void SetColor(Image image, int color)
	{
		// Colour 0 hides the layer, and other values index into ModelHolder.Colors, so Colors[0]
		// is never shown.
		if (color == 0)
		{
			image.gameObject.SetActive(false);
		}
		else
		{
			image.gameObject.SetActive(true);
			image.color = _model.Colors[color];
		}
	}
}
