/*
 * Pins the status rules under Home, without a scene where possible: stat clamping and per-minute
 * rates, the minigame cost, sleep and awake energy, the encrypted save, and language fallback.
 * Stats are built by setting private fields through Set. Persister builds a persister the same way
 * from a key and the starting model and calls Init before returning it. The save tests boot Home
 * to get a manager, write through one persister and read through a new one, so each result comes
 * from the file alone.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Unicorn;
using Assets.Scripts.Unicorn.Apparel;
using UnityEngine;
using Xunit;

namespace Tests.Home
{
    public class StatusRuleTests
    {
        /// <summary>
        /// Builds a stat from private fields, by default with max 100, a drain of 2 per minute and
        /// a minigame cost of 5.
        /// </summary>
        private static PetStat Stat(float value, float max = 100, float perMinute = 2, float perMinigame = 5) =>
            new PetStat().Set("_max", max).Set("_value", value).Set("_differentialPerMinute", perMinute).Set("_differentialPerMinigame", perMinigame);

        [Fact]
        public void A_stat_stays_between_zero_and_max_and_drains_by_its_rate_per_tick()
        {
            var stat = Stat(90);
            // 90 + 30 clamps to the max of 100, and taking 130 clamps at 0.
            stat.Add(30);
            Assert.Equal(100, stat.Value);
            stat.Take(130);
            Assert.Equal(0, stat.Value);

            stat.Value = 50;
            // Five minutes at 2 per minute take 10, so 50 goes to 40. Sixty minutes would take 120
            // and clamp at 0.
            stat.ApplyRates(5 * TimeSpan.TicksPerMinute);
            Assert.Equal(40, stat.Value, 3);
            stat.ApplyRates(60 * TimeSpan.TicksPerMinute);
            Assert.Equal(0, stat.Value);
        }

        [Fact]
        public void A_minigame_needs_at_least_its_cost()
        {
            // Exactly the cost is enough and 4.9 is short. Paying the cost anyway from 4.9 clamps
            // to 0.
            Assert.True(Stat(5).HasEnoughForMinigame);
            Assert.False(Stat(4.9f).HasEnoughForMinigame);
            var stat = Stat(4.9f);
            stat.ApplyDifferentialPerMinigame();
            Assert.Equal(0, stat.Value);
        }

        [Fact]
        public void Energy_grows_while_asleep_and_drains_while_awake()
        {
            Host.Reset();
            var status = new Player.GameAssets().UnicornStatus;
            var now = DateTime.UtcNow.Ticks;
            status.Stats.Energy.Value = 20;
            status.IsAsleep = true;
            // Ten minutes asleep take energy from 20 to 80, 6 per minute. Ten more minutes awake
            // take it from 80 to 77, 0.3 per minute.
            status.LastUpdateTime = now - 600 * TimeSpan.TicksPerSecond;

            status.ApplyRatesSinceLastUpdate();

            Assert.Equal(80, status.Stats.Energy.Value, 0);
            Assert.Equal(75, status.Stats.Food.Value, 0);

            status.IsAsleep = false;
            status.LastUpdateTime = now - 600 * TimeSpan.TicksPerSecond;
            status.ApplyRatesSinceLastUpdate();
            Assert.Equal(77, status.Stats.Energy.Value, 0);
        }

        private static DataModelPersister Persister(string key)
        {
            var persister = new DataModelPersister().Set("_encryptationKey", key).Set("_model", Player.GameAssets.StartingModel());
            persister.Init();
            return persister;
        }

        [Theory]
        [InlineData("another key")]
        [InlineData("")]
        public void The_save_round_trip_keeps_items_apparel_and_equipment(string key)
        {
            var saved = Home.NewDataFolder();
            var manager = Home.Start(saved);
            manager.UnicornDatabase.Items.Single(i => i.Id == "apple").Add(6);
            var wings = manager.UnicornDatabase.Apparels.Single(a => a.Id == "wings-feather");
            wings.Purchase();
            wings.Equip(manager.Equipment);
            wings.ChangePrimaryColor(manager.Equipment, manager.UnicornDatabase.ApparelColors.Single(c => c.Id == "color-purple"));
            Persister(key).SavePlayerData(manager);
            // An empty key writes plain JSON that starts with {, and any other key writes text
            // that does not.
            Assert.Equal(key == "", File.ReadAllText(Path.Combine(saved, "PlayerData.dat")).StartsWith("{"));

            // Boots a second time with no folder, then points dataPath at the first folder so the
            // load reads the earlier save. Apple comes back as 3 + 6 = 9, the wings bought,
            // equipped and purple, and the horn still the default.
            manager = Home.Start();
            Application.dataPath = saved;
            Persister(key).LoadPlayerData(manager);

            Assert.Equal(9, manager.UnicornDatabase.Items.Single(i => i.Id == "apple").Quantity);
            Assert.True(manager.UnicornDatabase.Apparels.Single(a => a.Id == "wings-feather").IsPurchased);
            Assert.Equal("wings-feather", manager.Equipment.Wings.Apparel.Id);
            Assert.Equal("color-purple", manager.Equipment.Wings.PrimaryColor.Id);
            Assert.Equal("horn-basic", manager.Equipment.Horn.Apparel.Id);
        }

        [Fact]
        public void A_save_with_an_unknown_id_or_another_key_fails_to_load()
        {
            var data = Home.NewDataFolder();
            var manager = Home.Start(data);
            Persister("").SavePlayerData(manager);
            var file = Path.Combine(data, "PlayerData.dat");
            // Renames the apple entry in the plain save, so loading throws an error that names the
            // unknown id.
            File.WriteAllText(file, File.ReadAllText(file).Replace("\"apple\"", "\"ghost\""));
            var error = Assert.Throws<Exception>(() => Persister("").LoadPlayerData(manager));
            Assert.Contains("ghost", error.Message);

            // A save written under one key fails to load under another.
            Persister("one key").SavePlayerData(manager);
            Assert.ThrowsAny<Exception>(() => Persister("another key").LoadPlayerData(manager));

            // An entry past the database's end, from a longer earlier list, is dropped at the next
            // save, so that save loads.
            Persister("").SavePlayerData(manager);
            var json = File.ReadAllText(file);
            // Cuts the text from the last ] onward and appends a ghost entry followed by ]}, which
            // expects the file to end in ]}.
            File.WriteAllText(file, json.Remove(json.LastIndexOf(']')) + ",{\"id\":\"ghost\"}]}");
            var persister = Persister("");
            Assert.Throws<Exception>(() => persister.LoadPlayerData(manager));
            persister.SavePlayerData(manager);
            Persister("").LoadPlayerData(manager);
        }

        [Fact]
        public void An_unknown_language_falls_back_to_English_and_a_missing_entry_to_the_asset_name()
        {
            Host.Reset();
            var assets = new Player.GameAssets();
            // French is not among the offered languages, so English is returned, while Spanish has
            // its own.
            Assert.Same(assets.English, assets.LanguageOptions.GetLanguage(SystemLanguage.French));
            Assert.Same(assets.Spanish, assets.LanguageOptions.GetLanguage(SystemLanguage.Spanish));

            var french = Host.Asset<Assets.Scripts.Utils.Localization.Language>("French");
            // The French asset has no Kitchen entry, so Translate returns the entry's asset name.
            Assert.Equal("RoomKitchen", assets.Kitchen.Translate(french));
            Assert.Equal("Cocina", assets.Kitchen.Translate(assets.Spanish));
        }
    }
}
