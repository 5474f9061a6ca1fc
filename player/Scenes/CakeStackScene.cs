using System.Collections.Generic;
using Assets.Scripts.Minigames.CakeStack;
using Assets.Scripts.Minigames.Common;
using Assets.Scripts.Utils.Events;
using UnityEngine;
using static Player.Build;

namespace Player.Scenes
{
    /// <summary>
    /// The CakeStack scene, in world units: the cake's first layer on the plate, which stands on the
    /// ground at y 0, and the second one sliding above it; a click stops the sliding layer and the
    /// next one starts above, with the camera following. Cut-off pieces come from the spawner and
    /// fall to the ground, where they go back to it.
    /// </summary>
    public static class CakeStackScene
    {
        public const float LayerWidth = 2f, LayerHeight = 0.5f, BaseY = LayerHeight / 2;

        public static void Build(GameAssets assets)
        {
            var camera = Camera(0, BaseY + 2);
            EventSystem();
            Audio();

            GameObject Layer(string name, float y)
            {
                var layer = Obj(name, null, 0, y);
                layer.Add<SpriteRenderer>(r =>
                {
                    r.sprite = new Sprite("cake-layer");
                    r.size = new Vector2(LayerWidth, LayerHeight);
                });
                // The game stacks a layer half its height scale above the one below.
                layer.transform.localScale = new Vector3(1, LayerHeight * 2, 1);
                return layer;
            }
            var previous = Layer("Layer0", BaseY);
            var current = Layer("Layer1", BaseY + LayerHeight);
            camera.gameObject.Add<FollowCameraBehaviour>(f =>
            {
                f.ObjectToFollow = current;
                f.Smooth = 0.1f;
            });

            // The stand-in's physics has no gravity: a cut-off piece falls at the speed its body starts with.
            var piece = Host.Prefab("CakeLost");
            piece.Add<Rigidbody2D>(b => b.velocity = new Vector2(0, -4));
            piece.Add<SpriteRenderer>(r => r.sprite = new Sprite("cake-piece"));
            piece.Add<CakeLost>(c => c.Set("_pauseEvent", assets.MinigamePause).Set("_resumeEvent", assets.MinigameResume));

            var manager = Obj("GameManager");
            manager.Add<MinigameController>(c => Minigame.Events(assets, c));
            manager.Add<Spawner>(s => s.Set("_prefab", piece));
            manager.Add<GameEventRaiser>(r => r.Set("_events", new List<GameEvent> { assets.CakeStackPerfect }));
            manager.Add<GameManager>(m => m
                .Set("_minSize", 0.3f)
                .Set("_speed", 2f)
                .Set("_speedPerBounce", 0.5f)
                .Set("_addedOffset", 0.5f)
                .Set("_currentLevel", current)
                .Set("_previousLevel", previous)
                .Set("_score", assets.CakeStackScore)
                .Set("_pointsPerLevel", 1)
                .Set("_pointsPerLevelPerfect", 3)
                .Set("_perfectStackTolerance", 0.1f));
            Obj("PerfectListener").Add<GameEventListener>(l => l.eventAndResponses = new List<EventAndResponse> { Response(assets.CakeStackPerfect, assets.Perfect.Play) });

            var canvas = Obj("Canvas", camera.transform).Add<Canvas>().transform;
            Minigame.ScoreText(canvas, assets.CakeStackScore);

            Minigame.PauseMenu(assets, true, camera.transform);
            Minigame.EndPanel(assets, assets.CakeStackScore, camera.transform);
        }
    }
}
