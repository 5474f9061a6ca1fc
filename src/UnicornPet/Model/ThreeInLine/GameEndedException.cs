/*
 * Thrown by GameBoard when a tile is placed after the game has ended.
 */
using System;

namespace UnicornPet.Model.ThreeInLine {
  public class GameEndedException : Exception { }
}
