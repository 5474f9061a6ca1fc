/*
 * Represents a tile as color slots where 0 means empty. Tiles combine when their filled slots
 * never overlap, and colors are counted or cleared by value.
 */
using System;
using System.Linq;

namespace UnicornPet.Model.ThreeInLine {
  public class Tile {

    public int[] Colors { get; protected set; }

    public Tile(int numberOfColors) {
      Colors = new int[numberOfColors];
    }

    /// <summary>
    /// The given array becomes Colors directly, replacing the three-slot array built by the chained
    /// constructor.
    /// </summary>
    public Tile(params int[] colors) : this(3) {
      Colors = colors;
    }

    public bool CanMerge(Tile another) {
      for (var i = 0; i < Colors.Length; i++) {
        // Only this tile's length is walked, so the other tile needs at least as many slots.
        if (another.Colors[i] != 0 && Colors[i] != 0) {
          return false;
        }
      }

      return true;
    }

    public void Merge(Tile another) {
      for (var i = 0; i < Colors.Length; i++) {
        if (another.Colors[i] != 0) {
          if (Colors[i] != 0) {
            throw new Exception("No se pueden juntar celdas con colores en la misma posicion.");
          }
          Colors[i] = another.Colors[i];
        }
      }
    }

    public void Clear() {
      for (var i = 0; i < Colors.Length; i++) {
        Colors[i] = 0;
      }
    }

    public void ClearColor(int color) {
      for (var i = 0; i < Colors.Length; i++) {
        if (Colors[i] == color) {
          Colors[i] = 0;
        }
      }
    }

    public bool HasColor(int color) {
      return Colors.Contains(color);
    }

    /// <summary>
    /// Only the first colorPositionsInPlay slots count, so slots past the level's range never make
    /// a tile available.
    /// </summary>
    public bool HasSpace(int colorPositionsInPlay) {
      for (int i = 0; i < colorPositionsInPlay; i++) {
        if (Colors[i] == 0) {
          return true;
        }
      }

      return false;
    }

    public bool AllColorsAreTheSame() {
      var color = Colors[0];
      // A tile with any empty slot never qualifies, because 0 is excluded.
      return Colors.All(it => it == color && it != 0);
    }

    public int ColorIntersections(int color) {
      return Colors.Count(it => it == color);
    }

  }
}
