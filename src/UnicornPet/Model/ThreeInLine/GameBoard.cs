/*
 * Runs a match-in-line game on a square TileMap. The player places the drawn Next tile, and
 * completed lines are scored and cleared. The level is then re-chosen from the score and a new
 * tile is drawn. The game ends when no tile has a free slot within the level's slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnicornPet.Model.ThreeInLine {
  public class GameBoard {

    public static Random RNG = new Random();


    private GameLevel _currentLevel;
    public Score Score { get; protected set; }
    public TileMap Tiles { get; protected set; }
    public Tile Next { get; protected set; }
    public List<Line> Lines { get; protected set; }
    public event Action OnMoveEnd;
    public event Action OnGameEnd;

    private List<GameLevel> _levels { get; set; }

    public bool IsEnded { get; protected set; }

    public GameBoard(int size, Score score, List<GameLevel> levels) {
      Tiles = new TileMap(size);
      Next = new Tile(size);
      Lines = new List<Line>();
      Score = score;
      _levels = levels;
      // Sorting by descending ScoreRequired makes the last entry the level with the lowest
      // requirement.
      _levels = _levels.OrderByDescending(it => it.ScoreRequired).ToList();
      _currentLevel = _levels.Last();

      RandomizeNext();
    }

    /// <summary>
    /// Clears the tiles and goes back to the easiest level before drawing, so the draw sees a fully
    /// empty board.
    /// </summary>
    public void Restart() {
      Tiles.Clear();
      _currentLevel = _levels.Last();
      RandomizeNext();
      Score.Reset();
      IsEnded = false;
    }

    public void PlaceNextTile(int x, int y) {
      if (IsEnded) {
        throw new GameEndedException();
      }

      Lines.Clear();

      // A placement that overlaps filled slots is ignored: no score, no new tile and no event.
      if (Tiles.Merge(x, y, Next)) {
        Tiles.CalculateLines(x, y, Lines);
        Score.ComputeLines(Lines);
        Tiles.ClearLinesColors(Lines);

        if (Lines.Any()) {
          // Example: with thresholds 300, 100 and 0, a score of 150 picks 300, the lowest
          // threshold still above the score. At 300 or more nothing matches, and the highest level
          // is used.
          _currentLevel = _levels.LastOrDefault(it => Score.Amount < it.ScoreRequired);

          if (_currentLevel == null) {
            _currentLevel = _levels.First();
          }
        }

        RandomizeNext();
        OnMoveEnd?.Invoke();
      }
    }

    protected void RandomizeNext() {
      Next.Clear();
      var availableTiles = Tiles.GetAvailableTiles(_currentLevel.Slots);
      var availableCount = availableTiles.Count();

      if (availableCount == 0) {
        IsEnded = true;
        OnGameEnd?.Invoke();
      }
      else {
        // The drawn tile only fills slots that the randomly chosen tile has empty, so that tile
        // can always take it.
        var index = RNG.Next(0, availableCount);
        var chosenTile = availableTiles.ElementAt(index);
        for (var i = 0; i < _currentLevel.Slots; i++) {
          if (chosenTile.Colors[i] == 0) {
            // A roll of 0 leaves the slot empty. If every slot stays empty, the loop below rerolls
            // those slots starting from 1.
            Next.Colors[i] = RNG.Next(0, _currentLevel.Colors);
          }
        }

        if (Next.Colors.All(it => it == 0)) {
          for (var i = 0; i < _currentLevel.Slots; i++) {
            if (chosenTile.Colors[i] == 0) {
              Next.Colors[i] = RNG.Next(1, _currentLevel.Colors);
            }
          }
        }
      }
    }

  }
}
