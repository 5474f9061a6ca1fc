/*
 * Tests the ColourStars board model with no scene: each test builds a GameBoard on a 3-by-3 grid,
 * overwrites the colours of the next piece, places it and checks the score, the slots left, the
 * lines found, the events and the level. The expected scores work out to 10 per coloured slot in a
 * cleared line, times a streak multiplier that the bonus limit caps.
 */
using System;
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
        /// <summary>
        /// Sets the level's fields by name; _slots is how many slots the drawn pieces use, as the
        /// one-slot level in the level test shows.
        /// </summary>
        private static GameLevel Level(int scoreRequired, int slots, int colors) =>
            new GameLevel().Set("_scoreRequired", scoreRequired).Set("_slots", slots).Set("_colors", colors);

        private static GameBoard Board(int bonusLimit = 2, params GameLevel[] levels)
        {
            // RNG is static, so reseeding it for each board keeps the drawn pieces the same
            // whatever test ran before.
            GameBoard.RNG = new System.Random(7);
            var score = ScriptableObject.CreateInstance<MinigameScore>();
            // 3 is the grid's side; the default level needs 1000 points, more than any test here
            // scores, so it never changes level.
            return new GameBoard(3, new Score(score, 10, bonusLimit), levels.Length > 0 ? levels.ToList() : new List<GameLevel> { Level(1000, 3, 4) });
        }

        private static void Place(GameBoard board, int x, int y, params int[] colors)
        {
            // CopyTo overwrites the drawn colours in the piece's own array, and it throws if given
            // more colours than the piece has slots.
            colors.CopyTo(board.Next.Colors, 0);
            board.PlaceNextTile(x, y);
        }

        [Fact]
        public void A_line_of_one_colour_clears_and_scores_and_the_streak_bonus_stops_at_its_limit()
        {
            var board = Board();

            Place(board, 0, 0, 1, 0, 0);
            Place(board, 1, 0, 1, 0, 0);
            Assert.Equal(0, board.Score.Amount);
            Place(board, 2, 0, 1, 0, 0);

            // 30 is three slots of colour 1 at 10 each with no streak yet; the clear empties only
            // slot 0 of the row.
            Assert.Equal(30, board.Score.Amount);
            Assert.All(Enumerable.Range(0, 3), x => Assert.Equal(0, board.Tiles.GetTile(x, 0).Colors[0]));

            // Two more lines in a row: the multiplier grows to 2 and stays there.
            Place(board, 0, 1, 2, 2, 2);
            // A tile filled with one colour counts as a line by itself, so the tile at (0,1)
            // scores 30 doubled: 30 + 60 = 90.
            Assert.Equal(90, board.Score.Amount);
            Place(board, 1, 1, 3, 3, 3);
            // With a bonus limit of 2 the third line in a row still scores 60, not 90: 90 + 60 =
            // 150.
            Assert.Equal(150, board.Score.Amount);

            // A move without a line resets the streak.
            Place(board, 2, 2, 1, 0, 0);
            // The filled tile is a line again, but after the reset it scores 30 unmultiplied: 150
            // + 30 = 180.
            Place(board, 2, 1, 2, 2, 2);
            Assert.Equal(180, board.Score.Amount);
        }

        [Fact]
        public void A_piece_on_taken_slots_is_refused_without_an_event()
        {
            var board = Board();
            Place(board, 1, 1, 1, 2, 0);
            var moves = 0;
            board.OnMoveEnd += () => moves++;
            var next = board.Next.Colors.ToArray();

            Place(board, 1, 1, 3, 0, 0);

            Assert.Equal(0, moves);
            Assert.Equal(new[] { 1, 2, 0 }, board.Tiles.GetTile(1, 1).Colors);
            // A refused piece stays the next piece, so the player can place it elsewhere.
            Assert.Equal(new[] { 3, 0, 0 }, board.Next.Colors);
            // Only the free third slot is given a colour, so the piece fits and merges into 1, 2,
            // 3.
            Place(board, 1, 1, 0, 0, 3);
            Assert.Equal(1, moves);
            Assert.Equal(new[] { 1, 2, 3 }, board.Tiles.GetTile(1, 1).Colors);
        }

        [Theory]
        [InlineData(0, 1, 2, 1)] // across
        [InlineData(1, 0, 1, 2)] // down
        [InlineData(0, 0, 2, 2)] // left-to-right diagonal
        [InlineData(2, 0, 0, 2)] // right-to-left diagonal
        public void Lines_through_the_centre_are_found_across_down_and_on_both_diagonals(int x1, int y1, int x2, int y2)
        {
            var board = Board();
            Place(board, x1, y1, 1, 0, 0);
            // This tile holds colour 1 in its second slot, not its first, so a line joins tiles by
            // colour whatever slot the colour sits in.
            Place(board, x2, y2, 0, 1, 0);

            Place(board, 1, 1, 1, 0, 3);

            var line = Assert.Single(board.Lines);
            Assert.Equal(1, line.Color);
            Assert.Equal(3, line.Points.Count);
            Assert.Equal(30, board.Score.Amount);
            Assert.Equal(new[] { 0, 0, 3 }, board.Tiles.GetTile(1, 1).Colors);
            Assert.Equal(new[] { 0, 0, 0 }, board.Tiles.GetTile(x1, y1).Colors);
        }

        [Fact]
        public void A_tile_filled_with_one_colour_is_a_line_worth_all_its_slots()
        {
            var board = Board();
            Place(board, 2, 2, 0, 4, 0);
            // The piece fills the two slots left free, giving 4, 4, 4: one point whose three slots
            // score 30.
            Place(board, 2, 2, 4, 0, 4);

            var line = Assert.Single(board.Lines);
            Assert.Equal(4, line.Color);
            Assert.Equal(3, line.Points.Single().ColorCount);
            Assert.Equal(30, board.Score.Amount);
            Assert.Equal(new[] { 0, 0, 0 }, board.Tiles.GetTile(2, 2).Colors);
        }

        [Fact]
        public void The_level_changes_when_the_score_passes_its_requirement()
        {
            var board = Board(2, Level(30, 1, 2), Level(1000, 3, 4));
            Assert.Equal(new[] { 1, 0, 0 }, board.Next.Colors);

            Place(board, 0, 0, 1, 0, 0);
            Place(board, 1, 0, 1, 0, 0);
            Assert.Equal(new[] { 1, 0, 0 }, board.Next.Colors);
            Place(board, 2, 0, 1, 0, 0);

            Assert.Equal(30, board.Score.Amount);
            // The next level's pieces use all three rings and four colours.
            var drawn = new List<int>();
            for (int i = 0; i < 6; i++)
            {
                drawn.AddRange(board.Next.Colors.Skip(1));
                Place(board, i % 3, 1 + i / 3, board.Next.Colors.ToArray());
            }
            Assert.Contains(drawn, c => c != 0);

            // A new game starts again on the easiest level: one ring.
            board.Restart();
            Assert.Equal(new[] { 0, 0 }, board.Next.Colors.Skip(1));
        }

        [Fact]
        public void A_piece_with_one_colour_in_two_rings_completes_its_line_once()
        {
            var board = Board();
            Place(board, 0, 0, 1, 0, 0);
            Place(board, 1, 0, 1, 0, 0);

            // Colour 1 sits in two slots of the last tile; the expected 40 counts both, four slots
            // at 10, while only one line is reported.
            Place(board, 2, 0, 1, 1, 0);

            Assert.Single(board.Lines);
            Assert.Equal(40, board.Score.Amount);
        }

        [Fact]
        public void A_full_board_ends_the_game_and_no_piece_can_be_placed_after()
        {
            var board = Board(2, Level(1000, 1, 3));
            var ended = 0;
            board.OnGameEnd += () => ended++;
            // No row, column or diagonal shares a colour.
            int[,] colours = { { 1, 2, 1 }, { 2, 1, 2 }, { 2, 1, 2 } };
            for (int y = 0; y < 3; y++)
            {
                for (int x = 0; x < 3; x++)
                {
                    Assert.False(board.IsEnded);
                    Place(board, x, y, colours[y, x], 0, 0);
                }
            }

            Assert.Equal(1, ended);
            Assert.True(board.IsEnded);
            Assert.Throws<GameEndedException>(() => board.PlaceNextTile(0, 0));
        }
    }
}
