/*
 * Builds the InfiniteClimber scene in code. The unicorn, the platform and bomb prefabs and the
 * explosion are made first, because the game manager's setup hands it the unicorn's controller,
 * the camera's follow behaviour, the bomb spawner and the explosion. The sky layers come next, and
 * then the score, pause menu and end panel. These are parented to the camera so they stay in view
 * as it climbs.
 */
using Assets.Scripts.Minigames.Common;
using Assets.Scripts.Minigames.InfiniteClimber;
using UnityEngine;
using static Player.Build;

namespace Player.Scenes
{
    /// <summary>
    /// The InfiniteClimber scene, in world units: levels of platforms two units apart, at x -2 and
    /// 2 above the game manager, some with bombs; the unicorn starts on the ground below the first
    /// level and jumps up one level a tap, with the camera following.
    /// </summary>
    public static class InfiniteClimberScene
    {
        public const float FirstLevelY = -2f;
        public const int LevelHeight = 2;

        public static void Build(GameAssets assets)
        {
            var camera = Camera();
            EventSystem();
            Audio();

            // x 2 puts the unicorn over the right platform column, and y is -2 - 2 + 0.5 = -3.5,
            // half a unit above the level below the first one.
            var unicorn = Obj("Unicorn", null, 2, FirstLevelY - LevelHeight + 0.5f);
            unicorn.Add<SpriteRenderer>(r => r.sprite = new Sprite("unicorn"));
            unicorn.Add<Animator>();
            var controller = unicorn.Add<UnicornController>(u => u.Set("_animationDuration", 0.4f).Set("_fallTimeInSeconds", 1f).Set("_fallSpeed", 0.2f));
            var follow = camera.gameObject.Add<FollowCameraBehaviour>(f =>
            {
                f.ObjectToFollow = unicorn;
                f.Smooth = 0.1f;
            });

            var platform = Host.Prefab("Platform");
            platform.Add<SpriteRenderer>(r => r.sprite = new Sprite("platform"));
            var bomb = Host.Prefab("Bomb");
            bomb.Add<SpriteRenderer>(r => r.sprite = new Sprite("bomb"));
            bomb.Add<Spawned>();
            // Parked at y -20, well below every level.
            var explosion = Obj("Explosion", null, 0, -20).Add<Animator>();

            var manager = Obj("GameManager", null, 0, FirstLevelY);
            manager.Add<MinigameController>(c => Minigame.Events(assets, c));
            var bombs = manager.Add<Spawner>(s => s.Set("_prefab", bomb));
            manager.Add<InfiniteClimberGameManager>(m =>
            {
                // This value and the unicorn's start both come from LevelHeight, so changing it
                // keeps the unicorn one level under the first platforms.
                m._levelHeight = LevelHeight;
                m._platformPool = new PlatformPool { _prefab = platform };
                // The platform and bomb chances are 0.6 and 0.4, _levelsAhead is 8 and
                // _levelDifferenceForDispose is 2.
                m.Set("_chances", new InfiniteClimberGameManager.PlatformChances { PlatformChance = 0.6f, BombChance = 0.4f })
                    .Set("_unicorn", controller)
                    .Set("_score", assets.InfiniteClimberScore)
                    .Set("_levelsAhead", 8)
                    .Set("_levelDifferenceForDispose", 2)
                    .Set("_followCamera", follow)
                    .Set("_bombSpawner", bombs)
                    .Set("_explosionAnimation", explosion);
            });

            // The sky: a background that rises slower than the camera and starts over, stars that
            // slip down as the camera climbs, clouds drifting across the view.
            Obj("Background").Add<SpriteRenderer>(r => r.sprite = new Sprite("sky")).gameObject.Add<CircularBackgroundCamera>(b =>
            {
                b.MainCamera = camera;
                b.Speed = 0.1f;
                b.TopLimit = 10;
                b.ParallaxAmount = 0.5f;
            });
            // The stars are camera children placed at (-2, 1), (0, 2) and (2, 3) for i = 0, 1, 2.
            var stars = Obj("Stars", camera.transform);
            for (int i = 0; i < 3; i++) Obj("Star" + (i + 1), stars.transform, -2 + 2 * i, 1 + i).Add<SpriteRenderer>(r => r.sprite = new Sprite("star"));
            stars.Add<Parallaxing>(p =>
            {
                p.Speed = 0.1f;
                p.parallaxThreshold = 0.5f;
            });
            Obj("Clouds", camera.transform).Add<CloudGenerator>(c =>
            {
                c.StartAmount = 3;
                c.FinalAmount = 5;
                c.width = 6;
                c.height = 10;
                c.AreaTolerance = new Vector2(0.5f, 0.5f);
                c.CloudsSettings = new CloudGenerator.CloudSettings { CloudSprites = new[] { new Sprite("cloud-1"), new Sprite("cloud-2") }, Color = Color.white, Speed = 0.5f, SortingLayer = "Background" };
            });
            camera.gameObject.Add<Assets.Scripts.Utils.ParallaxCamera>(p => p.Set("_isVertical", true).Set("_speed", 0.5f));

            // A camera child, so the score text climbs with the view.
            var canvas = Obj("Canvas", camera.transform).Add<Canvas>().transform;
            Minigame.ScoreText(canvas, assets.InfiniteClimberScore);

            // events is false, so the pause and resume buttons also call the
            // MinigamePauseMenuController directly as well as raising their events.
            Minigame.PauseMenu(assets, false, camera.transform);
            Minigame.EndPanel(assets, assets.InfiniteClimberScore, camera.transform);
        }
    }
}
