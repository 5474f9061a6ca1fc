using Assets.Scripts.Common.Advertising;
using Assets.Scripts.Minigames.Common;
using Assets.Scripts.Minigames.Common.Score;
using Assets.Scripts.Utils.Localization;
using Assets.Scripts.Utils.Modal;
using TMPro;
using UnityEngine;
using static Player.Build;

namespace Player.Scenes
{
    /// <summary>
    /// What every minigame scene holds, laid out in world units: the pause button and panel, and
    /// the end panel with its replay and home buttons. Where the camera moves, they are its children.
    /// </summary>
    public static class Minigame
    {
        /// <summary>The MinigameController's start, end, pause and resume events.</summary>
        public static void Events(GameAssets assets, MinigameController controller) => controller
            .Set("_startEvent", assets.MinigameStart)
            .Set("_endEvent", assets.MinigameEnd)
            .Set("_pauseEvent", assets.MinigamePause)
            .Set("_resumeEvent", assets.MinigameResume);

        /// <summary>The score text at the top left, following the minigame's score.</summary>
        public static void ScoreText(Transform canvas, MinigameScore score) =>
            UI("Score", canvas, -1.8f, 4.4f, 1.5f, 0.8f).Add<TextMeshProUGUI>().gameObject.Add<MinigameScoreComponent>(s => s.Set("_score", score));

        /// <summary>
        /// The pause button and the pause panel with resume. The button raises the pause event and
        /// resume the resume event: the panel's ModalCanvas opens and closes with them, and the
        /// MinigameController, where the scene has one, stops time and the spawners. Without
        /// events a MinigamePauseMenuController only freezes time.
        /// </summary>
        public static void PauseMenu(GameAssets assets, bool events, Transform camera = null)
        {
            var modal = Obj("PausePanel", camera);
            modal.Add<Canvas>();
            var panel = UI("Paused", modal.transform, 0, 0, 5, 8);
            Image(panel, "pause-panel");
            var menu = modal.Add<MinigamePauseMenuController>();
            modal.Add<ModalCanvas>(m => m
                .Set("_ingameRenderMode", RenderMode.WorldSpace)
                .Set("_sortingOrder", 3)
                .Set("_open", new ModalCanvas.ModalEvent { Trigger = assets.MinigamePause })
                .Set("_close", new ModalCanvas.ModalEvent { Trigger = assets.MinigameResume }));
            LabelButton(assets, "Resume", panel.transform, 0, -1, "Resume", () =>
            {
                if (!events) menu.Resume();
                assets.MinigameResume.Raise();
            }, 2.4f, 0.8f);

            var pause = Obj("Pause", camera);
            pause.Add<Canvas>(c => c.sortingOrder = 2);
            LabelButton(assets, "PauseButton", pause.transform, 2.6f, 4.4f, "II", () =>
            {
                if (!events) menu.Pause();
                assets.MinigamePause.Raise();
            }, 0.8f, 0.8f);
        }

        /// <summary>
        /// The end panel: stars and title by tier, score and coins, its animator told to show it;
        /// replay reloads the minigame through the energy check, home goes home and asks for an
        /// interstitial.
        /// </summary>
        public static void EndPanel(GameAssets assets, MinigameScore score, Transform camera = null)
        {
            var panel = Obj("EndPanel", camera);
            panel.Add<Canvas>(c => c.sortingOrder = 4);
            var content = UI("Content", panel.transform, 0, 0, 5, 8);
            Image(content, "end-panel");
            content.Add<Animator>();
            var title = UI("Title", content.transform, 0, 2.5f, 4, 1).Add<LocalizedTextMesh>(t => t.Set("_string", assets.TitleGameOver));
            var scoreText = UI("FinalScore", content.transform, 0, 0.5f, 4, 1).Add<TextMeshProUGUI>();
            var coinsText = UI("Coins", content.transform, 0, -0.5f, 4, 1).Add<TextMeshProUGUI>();
            MinigameEndComponent.ScoreTier Tier(int n, LocalizedString titleString)
            {
                var star = UI($"Star{n}", content.transform, (n - 2) * 1.2f, 1.5f, 1, 1);
                Image(star, "star");
                var glow = UI("Glow", star.transform, 0, 0, 1.2f, 1.2f);
                Image(glow, "star-glow", false);
                return new MinigameEndComponent.ScoreTier { Title = titleString, Star = star, StarGlow = glow };
            }
            panel.Add<MinigameEndComponent>(e => e
                .Set("_endEvent", assets.MinigameEnd)
                .Set("_showAnimationName", "Show")
                .Set("_score", score)
                .Set("_unicornStatus", assets.UnicornStatus)
                .Set("_title", title)
                .Set("_scoreText", scoreText)
                .Set("_coinsText", coinsText)
                .Set("_tierOne", Tier(1, assets.TitleTierOne))
                .Set("_tierTwo", Tier(2, assets.TitleTierTwo))
                .Set("_tierThree", Tier(3, assets.TitleTierThree)));
            LabelButton(assets, "Replay", content.transform, -1.2f, -2.5f, "Replay", assets.Replay.Load, 2, 0.8f);
            LabelButton(assets, "Home", content.transform, 1.2f, -2.5f, "Home", () =>
            {
                assets.GoHome.Load();
                AdManager.Instance.ShowAd();
            }, 2, 0.8f);
        }
    }
}
