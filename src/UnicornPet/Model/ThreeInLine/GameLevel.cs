/*
 * Inspector-editable level settings: the score threshold, the color slots in play per tile, and
 * the exclusive upper bound for drawn colors.
 */
using UnityEngine;

namespace UnicornPet.Model.ThreeInLine {
  [System.Serializable]
  public class GameLevel {

    [SerializeField] private int _scoreRequired;
    public int ScoreRequired { get { return _scoreRequired; } }

    [SerializeField] private int _slots;
    public int Slots { get { return _slots; } }

    [SerializeField] private int _colors;
    public int Colors { get { return _colors; } }

  }
}
