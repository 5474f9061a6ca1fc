/*
 * Adds points to a MinigameScore for each completed line. Points are scaled by a streak multiplier
 * that grows per line up to a cap and resets after a move with no lines.
 */
using Assets.Scripts.Minigames.Common.Score;
using System.Collections.Generic;
using System.Linq;

namespace UnicornPet.Model.ThreeInLine {
  public class Score {
    private int _consecutiveLineMultiplier;

    private MinigameScore _score;
    private int _pointMultiplier;
    private int _bonusLimit;

    public int Amount { get { return _score.Score; } }

    public Score(MinigameScore score, int pointMultiplier, int bonusLimit) {
      _score = score;
      _pointMultiplier = pointMultiplier;
      _bonusLimit = bonusLimit;
      _consecutiveLineMultiplier = 1;
    }

    public void Reset() {
      _score.Reset();
      _consecutiveLineMultiplier = 1;
    }

    public void ComputeLines(IEnumerable<Line> lines) {
      if (lines.Count() == 0) {
        _consecutiveLineMultiplier = 1;
      }

      foreach (var line in lines) {
        // Example: with point multiplier 10 and cap 3, two lines of three single hits score 1*10*3
        // = 30, then 2*10*3 = 60. The next line scores at 3.
        var points = _consecutiveLineMultiplier * _pointMultiplier * line.Points.Sum(it => it.ColorCount);
        _score.Add(points);

        _consecutiveLineMultiplier++;

        if (_consecutiveLineMultiplier > _bonusLimit) {
          _consecutiveLineMultiplier = _bonusLimit;
        }
      }
    }
  }
}
