/*
 * Builds the FruitCatcher scene in code: a scrolling sky, a strip of hills whose sprites cycle
 * with the basket, a world canvas for the countdown, score and timer, and a screen-space canvas
 * for pop-up text. Two spawners on the line y = 5.5 drop the fruit and bomb prefabs made by
 * Falling. Each prefab carries a raiser for its catch event, and one listener routes FruitCaught
 * and BombCaught to the game manager. The game manager also holds the score, the timer, the pop-up
 * spawner and the countdown text.
 */
using System.Collections.Generic;
using Assets.Scripts.Minigames.Common;
using Assets.Scripts.Minigames.Common.Timer;
using Assets.Scripts.Minigames.FruitCatcher;
using Assets.Scripts.Utils;
using Assets.Scripts.Utils.Events;
using TMPro;
using UnityEngine;
using static Player.Build;

namespace Player.Scenes
{
    /// <summary>
    /// The FruitCatcher scene, in world units: after the countdown, fruit and bombs fall from random
    /// points along the spawner line above the screen; the basket at the bottom follows touches and
    /// catches what lands on its bottom. The pop-ups sit on a screen-space canvas, in pixels.
    /// </summary>
    public static class FruitCatcherScene
    {
        /// <summary>
        /// The basket's Bottom child sits 0.2 lower than this, at -4.0, and its own collider is
        /// raised 0.4, centring it at -3.4.
        /// </summary>
        public const float BasketY = -3.8f;

        public static void Build(GameAssets assets)
        {
            Camera();
            EventSystem();
            Audio();

            // The background: a sky texture scrolling by itself, and a strip of hills that cycles
            // with the basket's moves.
            Obj("Sky", null, 0, 2).Add<SpriteRenderer>(r => r.sprite = new Sprite("sky")).gameObject.Add<TextureParallaxView>(t => t.Set("_scrollSpeed", 0.02f));
            var hills = Obj("Hills", null, -3.75f, -2.5f);
            var hillSprites = new List<SpriteRenderer>();
            // The three hill renderers go into one list in order, and that list is handed whole to
            // SpriteCycle.
            for (int i = 0; i < 3; i++) hillSprites.Add(Obj("Hill" + (i + 1), hills.transform).Add<SpriteRenderer>(r => r.sprite = new Sprite("hill", 2.5f, 1)));
            hills.Add<SpriteCycle>(c => c.spriteRenderers = hillSprites);

            var canvas = Obj("Canvas").Add<Canvas>().transform;
            var countdown = UI("Countdown", canvas, 0, 0, 2, 2).Add<TextMeshProUGUI>();
            Minigame.ScoreText(canvas, assets.FruitCatcherScore);
            UI("Timer", canvas, 0, 4.4f, 1.5f, 0.8f).Add<TextMeshProUGUI>().gameObject.Add<MinigameTimerComponent>(t => t.Set("_timer", assets.FruitCatcherTimer));
            var popups = Obj("Popups").Add<Canvas>(c => c.renderMode = RenderMode.ScreenSpaceOverlay).transform;

            var basket = Obj("Basket", null, 0, BasketY);
            basket.Add<SpriteRenderer>(r => r.sprite = new Sprite("basket"));
            // The basket's own collider is a thin 1.6 x 0.2 strip above its centre, separate from
            // the tagged Bottom collider added below.
            basket.Add<BoxCollider2D>(c =>
            {
                c.size = new Vector2(1.6f, 0.2f);
                c.offset = new Vector2(0, 0.4f);
            });
            basket.Add<BasketSwipeController>();
            // This can only be added once the basket exists, because its target is the basket's
            // transform.
            hills.Add<SpriteCycleParallax>(p =>
            {
                p.target = basket.transform;
                p.factor = new Vector2(0.5f, 0.65f);
            });
            var bottom = Obj("Bottom", basket.transform, 0, -0.2f);
            bottom.tag = "BasketBottom";
            bottom.Add<BoxCollider2D>(c => c.size = new Vector2(1.4f, 0.3f));
            // With raycastTarget off, the pop-up text is not hit by UI raycasts, so pop-ups do not
            // take touches.
            var popupPrefab = Host.Prefab("FloatingText").Add<TextMeshProUGUI>(t => t.raycastTarget = false);
            FloatingTextType Type(string name, Color face) => new FloatingTextType { Type = name, FaceColor = face, OutlineColor = Color.black };
            var floatingText = basket.Add<FloatingTextSpawner>(f => f
                .Set("_parent", popups)
                .Set("_text", popupPrefab)
                .Set("_positionOffset", new Vector2(0, 1))
                .Set("_positionRandomization", new Vector2(0.3f, 0.2f))
                .Set("_shrinkDuration", 0.8f)
                .Set("_types", new List<FloatingTextType> { Type("Success", Color.green), Type("Fail", Color.red) }));

            // MinigameController and GameManager share one GameObject; manager is the GameManager,
            // which the catch listener calls later.
            var manager = Obj("GameManager").Add<MinigameController>(c => Minigame.Events(assets, c))
                .gameObject.Add<GameManager>(m => m
                    .Set("_score", assets.FruitCatcherScore)
                    .Set("_timer", assets.FruitCatcherTimer)
                    .Set("_floatingTextSpawner", floatingText)
                    .Set("_counter", countdown));

            // Fruit speed and gravity live in shared FloatValue assets, set to 3 and 0. The bomb's
            // starting velocity of 3 downward matches the fruit speed.
            var speed = Host.Asset<FloatValue>("FruitFallingSpeed", v => v.Set("_value", 3f));
            var gravity = Host.Asset<FloatValue>("FruitGravity", v => v.Set("_value", 0f));
            // Both spawners sit at y = 5.5 with width 5, and each prefab's _minY of -5.5 mirrors
            // that height. Fruit gets a spawn time range of 0.8 to 1.6, and bombs 3 to 5.
            Obj("FruitSpawner", null, 0, 5.5f).Add<FruitSpawner>(s => s
                .Set("_prefab", Falling<FallingFruit>("Fruit", "fruit", assets.FruitCaught, f => f.Set("_minY", -5.5f).Set("_gravity", gravity).Set("_fallingSpeed", speed)))
                .Set("_width", 5f)
                .Set("_spawnTimeRange", new FruitSpawner.Range { _min = 0.8f, _max = 1.6f }));
            // The stand-in's physics has no gravity: a bomb falls at the speed its body starts with.
            var bomb = Falling<FallingBomb>("Bomb", null, assets.BombCaught, b => b.Set("_minY", -5.5f));
            bomb.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -3);
            // The bomb prefab itself has no sprite; the spawner is given a plain and a lit bomb
            // sprite instead.
            Obj("BombSpawner", null, 0, 5.5f).Add<BombSpawner>(s => s
                .Set("_prefab", bomb)
                .Set("_width", 5f)
                .Set("_spawnTimeRange", new BombSpawner.Range { _min = 3f, _max = 5f })
                .Set("_bombSprites", new[] { new Sprite("bomb"), new Sprite("bomb-lit") }));

            Obj("CatchListener").Add<GameEventListener>(l => l.eventAndResponses = new List<EventAndResponse>
            {
                Response(assets.FruitCaught, manager.OnFruitCatched),
                Response(assets.BombCaught, manager.OnBombCatched),
            });

            Minigame.PauseMenu(assets, true);
            Minigame.EndPanel(assets, assets.FruitCatcherScore);
        }

        /// <summary>A falling prefab: body, collider, sprite and the raiser of its catch event.</summary>
        private static GameObject Falling<T>(string name, string sprite, GameEvent caught, System.Action<T> values) where T : Spawned
        {
            var prefab = Host.Prefab(name);
            prefab.Add<Rigidbody2D>();
            prefab.Add<BoxCollider2D>(c => c.size = new Vector2(0.6f, 0.6f));
            // A null sprite name gives a null sprite, which is how the bomb prefab is built.
            prefab.Add<SpriteRenderer>(r => r.sprite = sprite == null ? null : new Sprite(sprite));
            prefab.Add<GameEventRaiser>(r => r.Set("_events", new List<GameEvent> { caught }));
            // The T component goes on last, configured by the caller's delegate, after the body,
            // collider, renderer and event raiser.
            prefab.Add(values);
            return prefab;
        }
    }
}
