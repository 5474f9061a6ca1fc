/*
 * Keeps a size-by-size grid of tiles in one array and finds completed lines through a just-placed
 * tile. A line is the placed tile alone when all its slots share one color. It is also, for each
 * of the tile's colors, its full row, column or diagonal when every tile along it holds that
 * color.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnicornPet.Model.ThreeInLine {
  public class TileMap {
    private int _size;
    private Tile[] _tiles;

    public TileMap(int size) {
      _size = size;
      _tiles = new Tile[size * size];
      for (var i = 0; i < (size * size); i++) {
        // Each tile gets one slot per board row, so the slot count equals the board size.
        _tiles[i] = new Tile(size);
      }
    }

    public int Size {
      get { return _size; }
    }

    public void Clear() {
      foreach (var tile in _tiles) {
        tile.Clear();
      }
    }

    public Tile GetTile(int x, int y) {
      // Indexing is row-major: on a 3 by 3 board, (2, 1) maps to 2 + 3 * 1 = 5.
      return _tiles[x + (_size * y)];
    }

    public bool Merge(int x, int y, Tile tile) {
      var current = GetTile(x, y);
      if (!current.CanMerge(tile)) {
        return false;
      }

      current.Merge(tile);
      return true;
    }

    public void CalculateLines(int lastX, int lastY, List<Line> lines) {
      var lastTile = GetTile(lastX, lastY);

      var line = new Line();
      if (lastTile.AllColorsAreTheSame()) {
        line.Color = lastTile.Colors[0];
        // The single-tile line counts every slot, so a full 3-slot tile scores 3 points' worth of
        // hits.
        line.AddPoint(lastX, lastY, lastTile.Colors.Length);
        lines.Add(line);
        line = new Line();
      }

      // Distinct keeps a color that fills several slots from producing the same lines twice.
      foreach (var color in lastTile.Colors.Distinct()) {
        if (color == 0) {
          continue;
        }

        #region horizontal
        line.Color = color;
        for (var i = 0; i < _size; i++) {
          var tile = GetTile(i, lastY);
          var hits = tile.ColorIntersections(color);

          if (hits > 0) {
            line.AddPoint(i, lastY, hits);
          }
          else {
            // A missing tile ends the scan. Reset zeroes Color so the check below skips adding,
            // and the same Line is reused for the next direction.
            line.Reset();
            break;
          }
        }

        if (line.Color != 0) {
          lines.Add(line);
          line = new Line();
        }
        #endregion

        #region vertical
        line.Color = color;
        for (var i = 0; i < _size; i++) {
          var tile = GetTile(lastX, i);
          var hits = tile.ColorIntersections(color);

          if (hits > 0) {
            line.AddPoint(lastX, i, hits);
          }
          else {
            line.Reset();
            break;
          }
        }

        if (line.Color != 0) {
          lines.Add(line);
          line = new Line();
        }
        #endregion

        #region diagonal izq a der
        // The main diagonal is checked only when the placed tile lies on it, where x equals y.
        if (lastX == lastY) {
          line.Color = color;
          for (int i = 0; i < _size; i++) {
            var tile = GetTile(i, i);
            var hits = tile.ColorIntersections(color);

            if (hits > 0) {
              line.AddPoint(i, i, hits);
            }
            else {
              line.Reset();
              break;
            }
          }

          if (line.Color != 0) {
            lines.Add(line);
            line = new Line();
          }
        }
        #endregion

        #region diagonal der a izq
        var axis = _size - 1;
        // On a 3 by 3 board the anti-diagonal holds (0, 2), (1, 1) and (2, 0), whose coordinates
        // sum to 2.
        if (lastX + lastY == axis) {
          line.Color = color;
          for (var i = 0; i < _size; i++) {
            var tile = GetTile(i, axis - i);
            var hits = tile.ColorIntersections(color);

            if (hits > 0) {
              line.AddPoint(i, axis - i, hits);
            }
            else {
              line.Reset();
              break;
            }
          }

          if (line.Color != 0) {
            lines.Add(line);
            line = new Line();
          }
        }
        #endregion
      }
    }

    public void ClearLinesColors(List<Line> lines) {
      foreach (var line in lines) {
        foreach (var point in line.Points) {
          var tile = GetTile(point.X, point.Y);
          // A tile shared by several lines is cleared more than once, which leaves it unchanged
          // after the first time.
          tile.ClearColor(line.Color);
        }
      }
    }

    public IEnumerable<Tile> GetAvailableTiles(int colorPositionsInPlay) {
      // The query is lazy, so it re-reads the current tiles each time it is enumerated.
      return _tiles.Where(it => it.HasSpace(colorPositionsInPlay));
    }

  }
}
