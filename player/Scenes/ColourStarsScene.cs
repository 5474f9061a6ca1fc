/*
 * Builds the ColourStars scene in code: camera, event system and audio, then a model object with
 * the colour table and three levels, a minigame controller, and a canvas holding the score, nine
 * tiles, the next piece, and the pause and end panels. The model is created first, and the score,
 * tile, next-piece and draggable components are all handed that same model.
 */
using System.Collections.Generic;
using Assets.Scripts.Minigames.Common;
using Assets.Scripts.Utils.Localization;
using TMPro;
using UnicornPet.Model.ThreeInLine;
using UnityEngine;
using static Player.Build;

namespace Player.Scenes
{
    /// <summary>
    /// The ColourStars scene (the ThreeInLine board): a 3x3 board of tiles, the next piece below
    /// it, the score above, and the end panel. Tile names are Tile{x}{y}, y = 0 the top row.
    /// </summary>
    public static class ColourStarsScene
    {
        /// <summary>
        /// Tiles are 1.5 wide, so with this centre spacing neighbouring tiles sit 0.1 apart.
        /// </summary>
        public const float TileSpacing = 1.6f;

        public static readonly Color[] Colors =
        {
            Color.clear, Color.red, Color.blue, Color.green, Color.yellow,
        };

        /// <summary>
        /// Centres the grid on x = 0 and lifts it by 0.5: Tile00 lands at (-1.6, 2.1), Tile11 at
        /// (0, 0.5) and Tile22 at (1.6, -1.1).
        /// </summary>
        public static Vector2 TilePosition(int x, int y) => new Vector2((x - 1) * TileSpacing, (1 - y) * TileSpacing + 0.5f);

        private static GameLevel Level(int scoreRequired, int slots, int colors) =>
            new GameLevel().Set("_scoreRequired", scoreRequired).Set("_slots", slots).Set("_colors", colors);

        public static void Build(GameAssets assets)
        {
            Camera();
            EventSystem();
            Audio();

            var model = Obj("Model").Add<ModelHolder>(m =>
            {
                m.Colors = Colors;
                // The score target goes 50, 150, then 100000, the slots go 1, 2, 3, and the
                // colours go 4, 4, 5.
                m.Set("_gameEndEvent", assets.MinigameEnd)
                    .Set("_score", assets.ColourStarsScore)
                    .Set("_pointMultiplier", 10)
                    .Set("_bonusLimit", 3)
                    .Set("_starline", assets.StarLine)
                    .Set("_levels", new List<GameLevel> { Level(50, 1, 4), Level(150, 2, 4), Level(100000, 3, 5) });
            });

            Obj("Minigame").Add<MinigameController>(c => Minigame.Events(assets, c));

            var canvas = Obj("Canvas").Add<Canvas>().transform;
            Text(UI("Score", canvas, 0, 3.8f, 3, 0.8f), "0").gameObject.Add<ScoreController>(s => s.Model = model.gameObject);

            for (int y = 0; y < 3; y++)
            {
                for (int x = 0; x < 3; x++)
                {
                    var p = TilePosition(x, y);
                    var tile = UI($"Tile{x}{y}", canvas, p.x, p.y, 1.5f, 1.5f);
                    tile.tag = "ColourStarsTile";
                    Image(tile, "tile");
                    Obj("Sparkles", tile.transform).Add<ParticleSystem>();
                    var controller = tile.Add<TileController>(t =>
                    {
                        t.TileX = x;
                        t.TileY = y;
                        t.Model = model.gameObject;
                    });
                    Rings(tile.transform, 1.3f, out controller.Outter, out controller.Inner, out controller.Center);
                    Button(tile, controller.OnClick);
                }
            }

            // At y = -3.5 the next piece sits below the bottom row of tiles, whose lower edge is
            // at -1.85.
            var next = UI("NextPiece", canvas, 0, -3.5f, 1.5f, 1.5f);
            Image(next, "piece");
            var nextController = next.Add<NextTileController>(n => n.Model = model.gameObject);
            Rings(next.transform, 1.3f, out nextController.Outter, out nextController.Inner, out nextController.Center);
            // The Draggable gets the ModelHolder component itself, while the other controllers get
            // its GameObject.
            next.Add<Draggable>(d => d.Set("_model", model));

            Minigame.PauseMenu(assets, false);
            Minigame.EndPanel(assets, assets.ColourStarsScore);
        }

        /// <summary>
        /// Three centred ring images shrink in steps of a third, so with size 1.3 they are 1.3,
        /// 0.858 and 0.429 wide. They come back through out parameters so the caller can store them
        /// straight into its controller's fields.
        /// </summary>
        private static void Rings(Transform parent, float size, out UnityEngine.UI.Image outer, out UnityEngine.UI.Image inner, out UnityEngine.UI.Image center)
        {
            outer = Image(UI("Outer", parent, 0, 0, size, size), "ring-outer", false);
            inner = Image(UI("Inner", parent, 0, 0, size * 0.66f, size * 0.66f), "ring-inner", false);
            center = Image(UI("Center", parent, 0, 0, size * 0.33f, size * 0.33f), "ring-center", false);
        }
    }
}
