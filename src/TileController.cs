/*
 * Draws one board cell at TileX, TileY. After each move it plays particles in the colour of a line
 * that contains this cell, then redraws. A click places the next tile here.
 */
using System.Linq;
using UnicornPet.Model.ThreeInLine;
using UnityEngine;
using UnityEngine.UI;

public class TileController : MonoBehaviour
{
	public int TileX;
	public int TileY;
	public Image Outter;
	public Image Inner;
	public Image Center;
	private ParticleSystem[] Particles;
	public GameObject Model;
	private ModelHolder _model;

	public void Start()
	{
		Particles = GetComponentsInChildren<ParticleSystem>();
		_model = Model.GetComponent<ModelHolder>();
		SetColors();
		_model.Board.OnMoveEnd += HandleLine;
	}
	
	public void HandleLine()
	{
		// Takes the first matching line only; if the cell is in several lines, the particles use
		// the first one's colour.
		var line = _model.Board.Lines.FirstOrDefault(it => it.Points.Any(p=>p.X == TileX && p.Y == TileY));
		if (line != null) {
			for (int i = 0; i < Particles.Length; i++) {
				var main = Particles[i].main;
				main.startColor = _model.Colors[line.Color];
				Particles[i].Play();
			}
		}
		// Redraws after the particles, so the images match the board after the move.
		SetColors();
	}
	public void SetColors()
	{
		var tile = _model.Board.Tiles.GetTile(TileX, TileY);
		SetColor(Outter, tile.Colors[0]);
		SetColor(Inner, tile.Colors[1]);
		SetColor(Center, tile.Colors[2]);
	}
	public void SetColor(Image image, int color)
	{
		// Same rule as the next-tile display: 0 hides the layer, and other values are indexes into
		// Colors.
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

	public void OnClick()
	{
		// Same board call that Draggable makes when something is dropped on this tile.
		_model.Board.PlaceNextTile(TileX, TileY);
	}
}
