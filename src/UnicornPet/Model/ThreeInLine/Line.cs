/*
 * A run of board points sharing one color. Reset sets Color to 0, which TileMap treats as no line
 * found.
 */
using System.Collections.Generic;

namespace UnicornPet.Model.ThreeInLine {
  public class Line {

    public List<Point> Points { get; set; }
    public int Color { get; set; }

    public Line() {
      Points = new List<Point>();
    }

    public void AddPoint(int x, int y, int colorCount) {
      Points.Add(new Point(x, y, colorCount));
    }

    public void Reset() {
      Color = 0;
      Points.Clear();
    }

  }
}
