/*
 * Builds the PianoTiles scene in code. The PianoTilesModel sits behind a raiser of five game
 * events and is handed to the Piano, together with the row prefab, the four mushrooms and the
 * colours; the score and time views read the model directly. A listener object turns the model's
 * events into view updates and into points on the scene's own MinigameScore, which the end panel
 * shows. Nothing is parented to the camera, so the layout stays fixed in world units.
 */
using System.Collections.Generic;
using Assets.Scripts.Minigames.Common;
using Assets.Scripts.Minigames.PianoTiles;
using Assets.Scripts.Utils.Events;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player.Scenes
{
    /// <summary>
    /// The PianoTiles scene, in world units: four columns; the piano's four triggers under the
    /// bottom row, the rows of tiles above (one lit tile each, sometimes two), the four mushrooms at
    /// the top singing the song. The minigame score is the scene's own asset.
    /// </summary>
    public static class PianoTilesScene
    {
        public const float PianoY = -3.6f, ColumnWidth = 1.4f, TileOffset = 0.9f;

        /// <summary>
        /// Centres the four columns on x 0: columns 0 to 3 give -2.1, -0.7, 0.7 and 2.1.
        /// </summary>
        public static float ColumnX(int column) => (column - 1.5f) * ColumnWidth;

        public static void Build(GameAssets assets)
        {
            Camera();
            EventSystem();
            Audio();

            var model = Obj("PianoTilesModel").Add<GameEventRaiser>(r => r.Set("_events", new List<GameEvent>
            {
                assets.MinigameStart, assets.MinigameEnd, assets.MinigameTimeElapsed, assets.PianoTileClicked, assets.PianoTileBonus,
            })).gameObject.Add<PianoTilesModel>(m =>
            {
                m.StartTime = 30;
                // Four rows are buffered with four triggers per row, matching the four columns
                // built below.
                m.Set("_rowBufferSize", 4).Set("_triggersPerRow", 4);
            });
            Obj("Minigame").Add<MinigameController>(c => Minigame.Events(assets, c));

            var piano = Obj("Piano", null, 0, PianoY);
            for (int i = 0; i < 4; i++)
            {
                var trigger = Obj("Trigger" + (i + 1), piano.transform, ColumnX(i), 0);
                trigger.tag = "PianoTileTrigger";
                // The tag marks the object as a piano trigger. The collider is 1.3 by 1.7, which
                // is 0.1 short of the column width and of two tile offsets, so neighbouring
                // triggers leave a gap.
                trigger.Add<BoxCollider2D>(c => c.size = new Vector2(ColumnWidth - 0.1f, 2 * TileOffset - 0.1f));
                Obj("Notes", trigger.transform).Add<ParticleSystem>();
            }
            var row = Host.Prefab("Row");
            for (int i = 0; i < 4; i++)
            {
                Obj("Tile" + (i + 1), row.transform, ColumnX(i), 0).Add<SpriteRenderer>(r =>
                {
                    r.sprite = new Sprite("tile");
                    // Same 1.3 by 1.7 size as the triggers.
                    r.size = new Vector2(ColumnWidth - 0.1f, 2 * TileOffset - 0.1f);
                });
            }
            var mushrooms = new Mushroom[4];
            var clips = new[] { "si", "la", "sol", "fa", "mi", "re", "do" };
            for (int i = 0; i < 4; i++)
            {
                var mushroom = Obj("Mushroom" + (i + 1), null, ColumnX(i), 3.5f);
                mushroom.Add<SpriteRenderer>(r => r.sprite = new Sprite("mushroom"));
                mushrooms[i] = mushroom.Add<Mushroom>(m =>
                {
                    // Each mushroom gets all seven clips, each set into the field named "_" plus
                    // the clip name, such as _do.
                    foreach (var clip in clips) m.Set("_" + clip, new AudioClip(clip));
                });
            }
            piano.Add<Piano>(p =>
            {
                p.Speed = 20;
                p.RowObject = row;
                p.Mushrooms = mushrooms;
                p.Set("_colors", new[] { Color.red, Color.blue, Color.green, Color.yellow })
                    .Set("_tileOffset", TileOffset)
                    .Set("_gameModel", model);
            });

            Obj("SongTitle", null, 0, 2.8f).Add<TMPro.TextMeshPro>(t =>
            {
                t.text = "Sing along!";
                // With raycastTarget off, the title stays out of UI raycasts.
                t.raycastTarget = false;
            }).gameObject.Add<Assets.Scripts.Utils.SortingLayerExposer>(e =>
            {
                e.SortingLayerName = "Foreground";
                e.SortingOrder = 5;
            });

            var canvas = Obj("Canvas").Add<Canvas>().transform;
            // The texts start at "0" and "30", the latter matching StartTime, until the views
            // update them.
            var score = Text(UI("Score", canvas, -1.8f, 4.4f, 1.5f, 0.8f), "0").gameObject.Add<PianoTilesScoreView>(v => v.Set("_status", model));
            var time = Text(UI("Time", canvas, 0, 4.4f, 1.5f, 0.8f), "30").gameObject.Add<PianoTilesTimeView>(v => v.Set("_status", model));
            // The game's MinigameScore, loaded afresh with the scene, follows the model through its
            // events, as the inspector's calls with their arguments would: reset on start, one a
            // tile, the rest of the bonus.
            var minigameScore = GameAssets.Score("PianoTilesScore", 2, 20, 40, 60);
            // A tile click both refreshes the score view and adds a point. Three tile clicks and
            // one bonus, for example, leave the MinigameScore at 1 + 1 + 1 + 3 = 6.
            Obj("PianoListener").Add<GameEventListener>(l => l.eventAndResponses = new List<EventAndResponse>
            {
                Response(assets.MinigameStart, minigameScore.Reset),
                Response(assets.PianoTileClicked, score.UpdateScore, () => minigameScore.Add(1)),
                Response(assets.PianoTileBonus, () => minigameScore.Add(3)),
                Response(assets.MinigameTimeElapsed, time.UpdateTime),
            });

            // No camera transform is passed, so both panels sit at the root; no follow behaviour
            // is added to this scene's camera.
            Minigame.PauseMenu(assets, false);
            Minigame.EndPanel(assets, minigameScore);
        }
    }
}
