using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Minigames.Common.Score;
using UnicornPet.Model.ThreeInLine;
using UnityEngine;
using Xunit;

namespace Tests.ColourStars
{
    public class BoardTests
    {
        private static GameLevel Level(int scoreRequired, int slots, int colors) =>
            new GameLevel().Set("_scoreRequired", scoreRequired).Set("_slots", slots).Set("_colors", colors);

        private static void Place(GameBoard board, int x, int y, params int[] colors)
        {
            colors.CopyTo(board.Next.Colors, 0);
            board.PlaceNextTile(x, y);
        }

        [Fact]
        public void A_line_of_one_colour_clears_and_scores_and_the_streak_bonus_stops_at_its_limit()
        {
            var score = ScriptableObject.CreateInstance<MinigameScore>();
            var board = new GameBoard(3, new Score(score, 10, 2), new List<GameLevel> { Level(1000, 3, 4) });

            Place(board, 0, 0, 1, 0, 0);
            Place(board, 1, 0, 1, 0, 0);
            Assert.Equal(0, board.Score.Amount);
            Place(board, 2, 0, 1, 0, 0);

            Assert.Equal(30, board.Score.Amount);
            Assert.All(Enumerable.Range(0, 3), x => Assert.Equal(0, board.Tiles.GetTile(x, 0).Colors[0]));

            // Two more lines in a row: the multiplier grows to 2 and stays there.
            Place(board, 0, 1, 2, 2, 2);
            Assert.Equal(90, board.Score.Amount);
            Place(board, 1, 1, 3, 3, 3);
            Assert.Equal(150, board.Score.Amount);
        }
    }
}
