/*
 * Plays ColourStars through the scene the player loads, pressing and dragging named objects and
 * running frames, then reading the score text, the sound played, the end panel and the unicorn's
 * coins and energy. Start launches the game with seed 5 and takes the board from the one live
 * ModelHolder; Place forces the next piece's colours on that board, then presses the tile named
 * Tile plus its x and y.
 */
using System.Linq;
using TMPro;
using UnicornPet.Model.ThreeInLine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.ColourStars
{
    /// <summary>ColourStars played through the player's scene, as the game joins it.</summary>
    public class ColourStarsSceneTests
    {
        private static GameBoard Start()
        {
            Player.Game.Start("ColourStars", seed: 5);
            return Host.LiveComponents().OfType<ModelHolder>().Single().Board;
        }

        private static void Place(GameBoard board, int x, int y, params int[] colors)
        {
            colors.CopyTo(board.Next.Colors, 0);
            Assert.True(Host.Press($"Tile{x}{y}"));
            Host.Frame(Host.FrameTime);
        }

        [Fact]
        public void Placing_pieces_until_a_line_clears_raises_the_score_text()
        {
            Start();
            var sound = Host.Find("Sound").GetComponent<AudioSource>();

            Host.Press("Tile00");
            Host.Drag(Host.Find("NextPiece"), Player.Scenes.ColourStarsScene.TilePosition(1, 1));
            // Dragging the next piece onto the centre tile is expected to place it there, shown by
            // the tile's active Outer ring.
            Assert.Contains(Host.Find("Tile11").transform.Cast<Transform>(), ring => ring.name == "Outer" && ring.gameObject.activeSelf);
            // Pieces are not forced here, so the test presses tiles in grid order, at most 30
            // times, until a line has raised the score.
            for (int i = 0; i < 30 && Home.Home.Text("Score") == "0"; i++) Host.Press($"Tile{i % 3}{i / 3 % 3}");

            Assert.NotEqual("0", Home.Home.Text("Score"));
            Assert.Contains("starline", sound.Played);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void A_full_board_shows_the_end_panel_for_the_tier_and_pays_the_coins()
        {
            var board = Start();
            var status = Player.Game.Assets.UnicornStatus;
            var coins = status.Coins.Amount;
            var energy = status.Stats.Energy.Value;
            Assert.Null(Host.Find("Content"));

            for (int x = 0; x < 3; x++) Place(board, x, 0, 1, 0, 0);
            for (int x = 0; x < 3; x++) Place(board, x, 1, 2, 0, 0);
            // Each row of one colour clears as a line of three for 30, so 60 in all.
            Assert.Equal("60", Home.Home.Text("Score"));
            // Past 50 the pieces have two rings; fill them so no line forms.
            int[,] colours = { { 1, 2, 1 }, { 2, 1, 2 }, { 2, 1, 2 } };
            for (int y = 0; y < 3; y++)
            {
                // Nine placements fill every tile, which ends the game.
                for (int x = 0; x < 3; x++) Place(board, x, y, colours[y, x], colours[y, x], 0);
            }

            Assert.True(board.IsEnded);
            Assert.Equal("Good!", Home.Home.Text("Title"));
            Assert.Equal("60", Home.Home.Text("FinalScore"));
            Assert.Equal("6", Home.Home.Text("Coins"));
            Assert.True(Host.Find("Content").GetComponent<Animator>().GetBool("Show"));
            Assert.NotNull(Host.Find("Star1"));
            Assert.Null(Host.Find("Star2"));
            // The balance rises by the 6 coins the panel shows, and energy falls by 10.
            Assert.Equal(coins + 6, status.Coins.Amount);
            Assert.Equal(energy - 10, status.Stats.Energy.Value);
        }
    }
}
