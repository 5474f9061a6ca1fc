/*
 * Builds the TetrisTower scene in code. The local Piece function makes each piece prefab with
 * matching sprite and collider sizes, the shared fall settings and a raiser for Landed and Lost.
 * The GameManager gets those prefabs, the spawn point and the marker. A listener object routes
 * each piece's events to the manager, the hearts and two score counters, and forwards the tower's
 * game over to the common MinigameEnd event.
 */
using System.Collections.Generic;
using Assets.Scripts.Minigames.Common;
using Assets.Scripts.Minigames.Common.Score;
using Assets.Scripts.Minigames.TetrisTower;
using Assets.Scripts.Utils.Events;
using Assets.Scripts.Utils.Variables;
using TMPro;
using UnityEngine;
using static Player.Build;

namespace Player.Scenes
{
    /// <summary>
    /// The TetrisTower scene, in world units: pieces fall from the spawn point onto a narrow ground
    /// and onto each other; the marker under the falling piece follows it, the hearts count the
    /// pieces lost, and the camera rises with the tower. The score variable and the minigame score
    /// are the scene's own assets, loaded afresh with it.
    /// </summary>
    public static class TetrisTowerScene
    {
        public const float SpawnY = 4f, GroundY = -4f;

        public static void Build(GameAssets assets)
        {
            var camera = Camera();
            EventSystem();
            Audio();

            var score = GameAssets.Score("TetrisTowerScore", 1, 5, 10, 20);
            var variable = Host.Asset<IntegerVariable>("TetrisScore");
            // DestroyPositionY -6 lies two units under the ground at GroundY -4.
            var settings = Host.Asset<TetrisPieceSettings>("TetrisPieceSettings", t =>
            {
                t.NormalFallSpeed = new Vector2(0, -2);
                t.FastFallSpeed = new Vector2(0, -8);
                t.MovementDistance = 0.5f;
                t.DestroyPositionY = -6;
            });
            // Every prefab shares the one settings asset, so a change to it affects all three
            // shapes.
            GameObject Piece(string name, float width, float height)
            {
                var piece = Host.Prefab(name);
                piece.Add<SpriteRenderer>(r =>
                {
                    r.sprite = new Sprite("piece");
                    r.size = new Vector2(width, height);
                });
                piece.Add<BoxCollider2D>(c => c.size = new Vector2(width, height));
                piece.Add<GameEventRaiser>(r => r.Set("_events", new List<GameEvent> { assets.Landed, assets.Lost }));
                piece.Add<TetrisPiece>(p => p.TetrisPieceSettings = settings);
                return piece;
            }

            // The ground is 3 wide and 0.5 tall, with the collider sized to match the sprite.
            Obj("Ground", null, 0, GroundY).Add<BoxCollider2D>(c => c.size = new Vector2(3, 0.5f)).gameObject.Add<SpriteRenderer>(r =>
            {
                r.sprite = new Sprite("ground");
                r.size = new Vector2(3, 0.5f);
            });
            var marker = Obj("AreaUnderPiece").Add<SpriteRenderer>(r => r.sprite = new Sprite("area-under-piece")).gameObject.Add<AreaUnderTetrisPiece>(a => a.WidthScale = 1.2f);

            var manager = Obj("GameManager");
            manager.Add<SwipeController>(s => s.MoveSensitivity = 40);
            manager.Add<GameEventRaiser>(r => r.Set("_events", new List<GameEvent> { assets.TetrisGameOver }));
            // _maxLives 3 matches the three hearts built below, because each Lost both reduces the
            // manager's lives and removes a heart.
            var game = manager.Add<GameManager>(m => m
                .Set("_spawnPosition", new Vector2(0, SpawnY))
                .Set("_tetrisPieces", new[] { Piece("PieceI", 2, 0.5f), Piece("PieceO", 1, 1), Piece("PieceT", 1.5f, 1) })
                .Set("_areaUnderTetrisPiece", marker)
                .Set("_maxLives", 3));
            // Uses the GameManager to track the tower, moving at speed 0.1.
            camera.gameObject.Add<FollowTowerHeightCamera>(f => f.Set("_gameManager", game).Set("_speed", 0.1f));

            var canvas = Obj("Canvas", camera.transform).Add<Canvas>().transform;
            UI("Score", canvas, -1.8f, 4.4f, 1.5f, 0.8f).Add<TextMeshProUGUI>().gameObject.Add<IntegerScoreObserverText>(o => o.Set("_variable", variable));
            var hearts = new GameObject[3];
            // Hearts sit at x -0.6, 0 and 0.6 for i = 0, 1, 2.
            for (int i = 0; i < 3; i++) Image(hearts[i] = UI("Heart" + (i + 1), canvas, -0.6f + 0.6f * i, 4.4f, 0.5f, 0.5f), "heart", false);
            var heartsController = canvas.gameObject.Add<HeartsController>(h => h.Hearts = hearts);

            Obj("TowerListener").Add<GameEventListener>(l => l.eventAndResponses = new List<EventAndResponse>
            {
                Response(assets.Landed, game.NextPiece, () => variable.Add(1), () => score.Add(1)),
                Response(assets.Lost, game.ReduceLives, heartsController.LooseLife),
                Response(assets.TetrisGameOver, assets.MinigameEnd.Raise),
            });

            Minigame.PauseMenu(assets, false, camera.transform);
            Minigame.EndPanel(assets, score, camera.transform);
        }
    }
}
