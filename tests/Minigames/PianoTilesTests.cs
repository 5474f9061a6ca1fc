/*
 * Plays the PianoTiles scene with number keys and touches, and checks the song, scoring, the clock
 * and the ways a game ends. BottomRow reads the lit columns from the tiles drawn at the piano's
 * height. Keys sends the key for each column a frame apart. PlayRow uses both to play the current
 * row and returns the last note of the lowest lit column's mushroom. Model exposes the rows, so a
 * test can rewrite the next row into a double one.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Minigames.PianoTiles;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Player.Scenes.PianoTilesScene;

namespace Tests.Minigames
{
    /// <summary>PianoTiles played through the player's scene, and its rules.</summary>
    public class PianoTilesTests
    {
        private static PianoTilesModel Model => Host.LiveComponents().OfType<PianoTilesModel>().Single();

        /// <summary>The columns (1 to 4) lit in the bottom row, as the screen shows them.</summary>
        private static int[] BottomRow() =>
            Host.LiveComponents().OfType<SpriteRenderer>()
                .Where(t => t.gameObject.activeInHierarchy && t.name.StartsWith("Tile") && Mathf.Abs(t.transform.position.y - PianoY) < 0.01f)
                .Select(t => t.name[4] - '0').OrderBy(c => c).ToArray();

        private static void Keys(params int[] columns)
        {
            foreach (var column in columns)
            {
                // Column 2 maps to Alpha2. The key is sent as a release, and a frame passes so
                // each key is handled apart.
                Input.ReleaseKey(KeyCode.Alpha0 + column);
                Host.Frame(Host.FrameTime);
            }
            Host.Wait(0.2f);
        }

        /// <summary>Plays one row with its lit keys; returns the note the mushroom sang.</summary>
        private static string PlayRow()
        {
            var row = BottomRow();
            Keys(row);
            // The note is taken from the lowest lit column's mushroom.
            return Host.Find("Mushroom" + row[0]).GetComponent<AudioSource>().Played.Last();
        }

        [Fact]
        public void Keys_and_touches_on_the_lit_tiles_play_the_song_and_start_the_clock()
        {
            Scene.Start("PianoTiles", seed: 2);
            Assert.All(Enumerable.Range(0, 4).Select(i => BottomRow()), row => Assert.Single(row));

            var notes = new List<string> { PlayRow(), PlayRow(), PlayRow() };
            var column = BottomRow()[0];
            // ColumnX takes a zero-based column, hence column - 1.
            Host.Click(new Vector2(ColumnX(column - 1), PianoY), true);
            Host.Wait(0.2f);
            notes.Add(Host.Find("Mushroom" + column).GetComponent<AudioSource>().Played.Last());
            Host.Wait(1);

            Assert.Equal(new[] { "sol", "la", "sol", "fa" }, notes);
            Assert.Equal("4", Home.Home.Text("Score"));
            // The clock started on the first tile, and after about a second it reads 29.
            Assert.Equal("29", Home.Home.Text("Time"));
            Assert.Null(Host.Find("Content"));
        }

        [Fact]
        public void A_key_on_an_unlit_tile_ends_the_game()
        {
            Scene.Start("PianoTiles", seed: 2);
            // Column % 4 + 1 picks the next column, wrapping 4 to 1, so it is never the single lit
            // one.
            Keys(BottomRow()[0] % 4 + 1);
            Assert.Equal("Game over", Home.Home.Text("Title"));
        }

        [Fact]
        public void A_touch_that_hits_no_trigger_ends_the_game()
        {
            Scene.Start("PianoTiles", seed: 2);
            // The point (0, 2) hits no tile trigger.
            Host.Click(new Vector2(0, 2), true);
            Host.Wait(0.2f);
            Assert.Equal("Game over", Home.Home.Text("Title"));
        }

        [Fact]
        public void Both_tiles_of_a_double_row_hit_together_score_the_bonus_and_the_minigame_score_follows()
        {
            Scene.Start("PianoTiles", seed: 2);
            PlayRow();
            Model.Rows[0].Triggers.Clear();
            // Triggers are zero-based, so 0 and 2 are the tiles that keys 1 and 3 hit together.
            Model.Rows[0].Triggers.AddRange(new[] { 0, 2 });

            Keys(1, 3);
            // The first row scores 1, so the double row adds 4 to reach 5.
            Assert.Equal(5, Model.Score);
            Assert.Equal("5", Home.Home.Text("Score"));

            Keys(BottomRow()[0] % 4 + 1);
            Assert.Equal("5", Home.Home.Text("FinalScore"));
        }

        [Fact]
        public void The_song_starts_over_after_its_last_note()
        {
            Scene.Start("PianoTiles", seed: 2);
            var notes = Enumerable.Range(0, 58).Select(i => PlayRow()).ToList();

            // With 58 rows, rows 56 and 57 match the first two while rows 54 and 55 do not, so the
            // song repeats after 56 notes.
            Assert.Equal(notes.Take(2), notes.Skip(56));
            Assert.NotEqual(notes.Take(2), notes.Skip(54).Take(2));
        }

        [Fact]
        public void The_clock_ends_the_game_once()
        {
            Scene.Start("PianoTiles", seed: 2);
            var coins = Player.Game.Assets.UnicornStatus.Coins;
            for (int i = 0; i < 4; i++) PlayRow();
            var before = coins.Amount;

            // 31 seconds run the 30-second clock out.
            Host.Wait(31);
            Assert.Equal("0", Home.Home.Text("Time"));
            Assert.Equal("Game over", Home.Home.Text("Title"));
            Host.Wait(3);

            // Three more seconds after the end check that the 4-point game was paid only once: 2
            // coins.
            Assert.Equal(before + 2, coins.Amount);
        }
    }
}
