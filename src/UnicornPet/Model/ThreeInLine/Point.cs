/*
 * One board position in a line, with how many of its slots held the line's color.
 */
namespace UnicornPet.Model.ThreeInLine {
  public class Point {
    public int X { get; set; }
    public int Y { get; set; }
    public int ColorCount { get; set; }

    public Point(int x, int y, int colorCount) {
      X = x;
      Y = y;
      ColorCount = colorCount;
    }
  }
}
