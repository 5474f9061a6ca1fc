/*
 * Plays the CakeStack scene through Host clicks and frames and checks what each stop of the
 * sliding layer does to its width, position, the score and the cut-off pieces. Min and Max read a
 * layer's left and right edges from its position and sprite size, and the assertions compare these
 * edges between a layer and the one below it. StopSecondLayerAt starts a fresh session, moves the
 * sliding layer to a chosen offset and clicks to stop it, so each fact begins from its own scene.
 */
using System.Linq;
using Assets.Scripts.Minigames.CakeStack;
using UnityEngine;
using Xunit;

namespace Tests.Minigames
{
    /// <summary>CakeStack played through the player's scene, and its stacking rules.</summary>
    public class CakeStackTests
    {
        private static Player.GameAssets Assets => Player.Game.Assets;

        /// <summary>
        /// Host.Find returns null for a name that is not in the scene (see the Content check), so a
        /// missing layer fails here with a null reference.
        /// </summary>
        private static SpriteRenderer Layer(string name) => Host.Find(name).GetComponent<SpriteRenderer>();

        /// <summary>
        /// Edges assume the sprite is centred on its transform: at x 0.5 with width 2, Min is -0.5
        /// and Max is 1.5.
        /// </summary>
        private static float Min(SpriteRenderer layer) => layer.transform.position.x - layer.size.x / 2;
        private static float Max(SpriteRenderer layer) => layer.transform.position.x + layer.size.x / 2;

        /// <summary>Places the sliding second layer at an offset from the first and stops it.</summary>
        private static SpriteRenderer StopSecondLayerAt(float offset)
        {
            Scene.Start("CakeStack");
            var layer = Layer("Layer1");
            // Only x is changed; y is kept so the layer stays at its own height above Layer0.
            layer.transform.position = new Vector2(offset, layer.transform.position.y);
            // The click is at the origin rather than on a button, since a click on a button does
            // not stop the layer.
            Host.Click(Vector2.zero);
            return layer;
        }

        /// <summary>
        /// Inactive pieces are left out, so a piece that has been put away no longer counts.
        /// </summary>
        private static CakeLost[] Pieces => Host.LiveComponents().OfType<CakeLost>().Where(p => p.gameObject.activeInHierarchy).ToArray();

        [Fact]
        public void Clicks_stack_layers_that_keep_what_lies_below_and_the_camera_follows()
        {
            // A fixed seed makes the run repeat.
            Scene.Start("CakeStack", seed: 4);
            var below = Layer("Layer0");
            for (int level = 1; level <= 3; level++)
            {
                // The last renderer with the cake-layer sprite is taken as the layer now sliding.
                var sliding = Host.LiveComponents().OfType<SpriteRenderer>().Last(r => r.sprite.name == "cake-layer");
                // Frames run until the layer is within 0.3 of the centre below, capped at 300
                // frames. The stop can land anywhere in that band, so the cut varies from level to
                // level.
                for (int i = 0; i < 300 && Mathf.Abs(sliding.transform.position.x - below.transform.position.x) > 0.3f; i++) Host.Frame(Host.FrameTime);
                Host.Click(Vector2.zero);
                // The 0.001 margin absorbs float rounding: a stopped layer never reaches past
                // either edge of the one below.
                Assert.True(Min(sliding) >= Min(below) - 0.001f && Max(sliding) <= Max(below) + 0.001f);
                below = sliding;
            }
            Host.Wait(2);

            // Each of the three stops scores at least 1, so three levels give 3 or more.
            Assert.True(Assets.CakeStackScore.Score >= 3);
            Assert.Equal(Assets.CakeStackScore.Score.ToString(), Home.Home.Text("Score"));
            Assert.True(Camera.main.transform.position.y > Player.Scenes.CakeStackScene.BaseY + 3);
            Assert.Null(Host.Find("Content"));
        }

        [Fact]
        public void A_stop_within_the_tolerance_snaps_into_place_and_scores_the_perfect_points()
        {
            // An offset of 0.05 lies within the snapping tolerance. The layer is moved to x 0,
            // keeps its full width of 2 and scores 3.
            var layer = StopSecondLayerAt(0.05f);

            Assert.Equal(0, layer.transform.position.x);
            Assert.Equal(2, layer.size.x);
            Assert.Equal(3, Assets.CakeStackScore.Score);
            Assert.Empty(Pieces);
            Assert.Contains("perfect", Host.Find("Sound").GetComponent<AudioSource>().Played);
        }

        [Theory]
        [InlineData(-0.5f)]
        [InlineData(0.5f)]
        public void An_overhang_is_cut_off_as_a_piece_on_its_side_and_the_layer_keeps_what_lies_below(float offset)
        {
            var layer = StopSecondLayerAt(offset);
            var below = Layer("Layer0");

            // Below spans -1 to 1. At offset 0.5 the layer spans -0.5 to 1.5: it keeps -0.5 to 1,
            // width 1.5, and the piece from 1 to 1.5 falls right. At -0.5 it keeps -1 to 0.5.
            Assert.Equal(1.5f, layer.size.x, 3);
            Assert.Equal(Min(below) + (offset > 0 ? 0.5f : 0), Min(layer), 3);
            Assert.Equal(Max(below) - (offset < 0 ? 0.5f : 0), Max(layer), 3);
            // A cut stop scores 1, against 3 for a perfect one.
            Assert.Equal(1, Assets.CakeStackScore.Score);
            var piece = Assert.Single(Pieces);
            Assert.True(offset < 0 ? piece.transform.position.x < Min(below) : piece.transform.position.x > Max(below));
            // The next layer is spawned at the cut width.
            Assert.Equal(1.5f, Host.Find("Layer1(Clone)").GetComponent<SpriteRenderer>().size.x, 3);

            // It falls to the ground and goes back to the spawner.
            Host.Wait(1);
            Assert.Empty(Pieces);
        }

        [Fact]
        public void A_layer_is_never_cut_narrower_than_the_minimum()
        {
            // At -1.9 only 0.1 would overlap, so the width is held at the 0.3 minimum.
            var layer = StopSecondLayerAt(-1.9f);
            Assert.Equal(0.3f, layer.size.x, 3);
        }

        [Fact]
        public void A_layer_dropped_beside_the_one_below_ends_the_game_and_a_click_on_a_button_stops_nothing()
        {
            Scene.Start("CakeStack");
            var layer = Layer("Layer1");
            // The layer is centred over the one below, so a stop here would be valid; the test
            // checks that the click on the pause button does not stop it.
            layer.transform.position = new Vector2(0, layer.transform.position.y);
            Host.Click(Host.Find("PauseButton").transform.position);
            Assert.Null(Host.Find("Layer1(Clone)"));
            Assert.True(Host.Press("Resume"));

            // At 2.5 the layer spans 1.5 to 3.5 and the one below spans -1 to 1. They do not
            // overlap, so the game ends with score 0 and no next layer.
            layer.transform.position = new Vector2(2.5f, layer.transform.position.y);
            Host.Click(Vector2.zero);

            Assert.Equal("Game over", Home.Home.Text("Title"));
            Assert.Equal(0, Assets.CakeStackScore.Score);
            Assert.Null(Host.Find("Layer1(Clone)"));
        }
    }
}
