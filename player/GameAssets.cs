using System.Collections.Generic;
using Assets.Scripts.Common.Audio;
using Assets.Scripts.Minigames.Common.Score;
using Assets.Scripts.Unicorn;
using Assets.Scripts.Utils.Events;
using Assets.Scripts.Utils.Localization;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The game's assets, created once with the values their asset files would hold. Art and
    /// sound are blank placeholders: named sprites and clips with nothing in them.
    /// </summary>
    public class GameAssets
    {
        public readonly GameEvent MinigameStart = Event("MinigameStart");
        public readonly GameEvent MinigameEnd = Event("MinigameEnd");
        public readonly GameEvent MinigamePause = Event("MinigamePause");
        public readonly GameEvent MinigameResume = Event("MinigameResume");
        public readonly GameEvent StatsChanged = Event("StatsChanged");
        public readonly GameEvent CoinsEarned = Event("CoinsEarned");

        public readonly Language English = Host.Asset<Language>("English", l => l.Set("_description", "English").Set("_systemLanguage", SystemLanguage.English));
        public readonly Language Spanish = Host.Asset<Language>("Spanish", l => l.Set("_description", "Español").Set("_systemLanguage", SystemLanguage.Spanish));
        public readonly LanguageOptions LanguageOptions;

        public readonly LocalizedString TitleGameOver, TitleTierOne, TitleTierTwo, TitleTierThree;

        public readonly SoundEffectCommand StarLine = Sound("StarLine", "starline");

        public readonly MinigameScore ColourStarsScore = Score("ColourStarsScore", 10, 50, 150, 300);

        public readonly UnicornStatus UnicornStatus;

        public GameAssets()
        {
            LanguageOptions = Host.Asset<LanguageOptions>("LanguageOptions", o => o
                .Set("_selected", English)
                .Set("_languages", new List<Language> { English, Spanish }));
            TitleGameOver = Text("TitleGameOver", "Game over", "Fin del juego");
            TitleTierOne = Text("TitleTierOne", "Good!", "¡Bien!");
            TitleTierTwo = Text("TitleTierTwo", "Great!", "¡Genial!");
            TitleTierThree = Text("TitleTierThree", "Amazing!", "¡Increíble!");

            UnicornStatus = Host.Asset<UnicornStatus>("UnicornStatus", s =>
            {
                Stat(s.Stats.Food, 80, 100, 0.5f, 5);
                Stat(s.Stats.Happiness, 80, 100, 0.5f, -10);
                Stat(s.Stats.Energy, 80, 100, 0.3f, 10);
                Stat(s.SecondaryStats.Hygiene, 50, 100, 1f, 5);
                Stat(s.SecondaryStats.Pat, 0, 100, 2f, 0);
                s.Stats.Set("_onStatsChanged", StatsChanged);
                s.Coins.OnCoinsEarned = CoinsEarned;
                s.Set("_timeInSecondsToApplyRates", 5L)
                    .Set("_timeInSecondsToRestoreEnergyWhileSleeping", 60L)
                    .Set("_energyRestoredPerSecond", 0.1f);
            });
        }

        private static void Stat(PetStat stat, float value, float max, float perMinute, float perMinigame) =>
            stat.Set("_value", value).Set("_max", max).Set("_differentialPerMinute", perMinute).Set("_differentialPerMinigame", perMinigame);

        private static GameEvent Event(string name) => Host.Asset<GameEvent>(name);

        private static SoundEffectCommand Sound(string name, string clip) =>
            Host.Asset<SoundEffectCommand>(name, s => s._clip = new AudioClip(clip));

        private static MinigameScore Score(string name, int coinDivisor, int one, int two, int three) =>
            Host.Asset<MinigameScore>(name, s => s
                .Set("_scoreToCoinDivisor", coinDivisor)
                .Set("_scoreTierOne", new MinigameScore.ScoreTier().Set("_score", one))
                .Set("_scoreTierTwo", new MinigameScore.ScoreTier().Set("_score", two))
                .Set("_scoreTierThree", new MinigameScore.ScoreTier().Set("_score", three)));

        private LocalizedString Text(string name, string english, string spanish) =>
            Host.Asset<LocalizedString>(name, s => s
                .Set("_options", LanguageOptions)
                .Set("_translations", new List<LocalizedString.LocalizedTextEntry>
                {
                    new LocalizedString.LocalizedTextEntry().Set("_language", English).Set("_value", english),
                    new LocalizedString.LocalizedTextEntry().Set("_language", Spanish).Set("_value", spanish),
                }));
    }
}
