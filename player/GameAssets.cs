/*
 * Builds every asset the scenes reference, once, with the serialized values the asset files would
 * hold, through Host.Asset and chained Set calls. Events, languages, sounds, navigations, scores
 * and coin packs come from field initializers that call static helpers. Anything that reads
 * another instance field is assigned in the constructor, because a C# field initializer cannot
 * read instance members: the language options, localized texts, categories, rewards, unicorn
 * status and the commands bound to it. The constructor's order matters: LanguageOptions comes
 * before the texts, Database before the categories and rewards, and UnicornStatus before the
 * commands that hold it.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.ApparelStore;
using Assets.Scripts.Common;
using Assets.Scripts.Common.Audio;
using Assets.Scripts.Home.Command;
using Assets.Scripts.Home.States;
using Assets.Scripts.IAP;
using Assets.Scripts.Minigames.Common.Score;
using Assets.Scripts.Minigames.Common.Timer;
using Assets.Scripts.Unicorn;
using Assets.Scripts.Unicorn.Apparel;
using Assets.Scripts.Unicorn.DataModel;
using Anima2D;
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
        /// <summary>
        /// Field initializers run in declaration order before the constructor body, so these
        /// events, and the others initialized further down, already exist when the constructor
        /// wires them into UnicornStatus and the timer.
        /// </summary>
        public readonly GameEvent MinigameStart = Event("MinigameStart");
        public readonly GameEvent MinigameEnd = Event("MinigameEnd");
        public readonly GameEvent MinigamePause = Event("MinigamePause");
        public readonly GameEvent MinigameResume = Event("MinigameResume");
        public readonly GameEvent StatsChanged = Event("StatsChanged");
        public readonly GameEvent CoinsEarned = Event("CoinsEarned");
        public readonly GameEvent LightOff = Event("LightOff");
        public readonly GameEvent LightOn = Event("LightOn");
        public readonly GameEvent RoomMoveEnd = Event("RoomMoveEnd");
        public readonly GameEvent FoodPicked = Event("FoodPicked");
        public readonly GameEvent SpongePicked = Event("SpongePicked");
        public readonly GameEvent SpongeDropped = Event("SpongeDropped");
        public readonly GameEvent UnicornCleaned = Event("UnicornCleaned");

        /// <summary>
        /// Each language pairs a display description with the SystemLanguage it stands for; the
        /// constructor lists both in LanguageOptions.
        /// </summary>
        public readonly Language English = Host.Asset<Language>("English", l => l.Set("_description", "English").Set("_systemLanguage", SystemLanguage.English));
        public readonly Language Spanish = Host.Asset<Language>("Spanish", l => l.Set("_description", "Español").Set("_systemLanguage", SystemLanguage.Spanish));
        public readonly LanguageOptions LanguageOptions;

        /// <summary>
        /// These are assigned in the constructor because Text is an instance method that reads
        /// LanguageOptions, English and Spanish.
        /// </summary>
        public readonly LocalizedString TitleGameOver, TitleTierOne, TitleTierTwo, TitleTierThree;
        public readonly LocalizedString Kitchen, Bathroom, Bedroom, Playroom, Quit;

        public readonly SoundEffectCommand StarLine = Sound("StarLine", "starline");
        public readonly SoundEffectCommand ButtonClick = Sound("ButtonClick", "click");

        public readonly UnicornApparel UnicornApparel = Host.Asset<UnicornApparel>("UnicornApparel");
        public readonly Inventory Inventory = Host.Asset<Inventory>("Inventory");
        public readonly UnicornDatabase Database;
        public readonly List<ItemCategory> FoodCategories;
        public readonly List<ApparelCategory> ApparelCategories;
        public readonly UnicornReward[] GiftRewards;
        /// <summary>
        /// The arguments are the asset name, the product id and the coin amount, which is 100 and
        /// 500 here.
        /// </summary>
        public readonly PurchaseCoins Coins1 = CoinPack("Coins1", "coins_pack_1", 100);
        public readonly PurchaseCoins Coins2 = CoinPack("Coins2", "coins_pack_2", 500);

        /// <summary>
        /// The bool sets _checkEnergy: true for every Play navigation and false for GoHome and
        /// Replay.
        /// </summary>
        public readonly GameNavigation GoHome = Navigation("GoHome", "Home", false);
        public readonly GameNavigation Replay = Navigation("Replay", "", false);
        public readonly GameNavigation PlayColourStars = Navigation("PlayColourStars", "ColourStars", true);
        public readonly GameNavigation PlayFruitCatcher = Navigation("PlayFruitCatcher", "FruitCatcher", true);
        public readonly GameNavigation PlayCakeStack = Navigation("PlayCakeStack", "CakeStack", true);
        public readonly GameNavigation PlayInfiniteClimber = Navigation("PlayInfiniteClimber", "InfiniteClimber", true);
        public readonly GameNavigation PlayPianoTiles = Navigation("PlayPianoTiles", "PianoTiles", true);
        public readonly GameNavigation PlayTetrisTower = Navigation("PlayTetrisTower", "TetrisTower", true);

        /// <summary>
        /// After the name come the coin divisor and three score tiers in ascending order;
        /// ColourStars, for example, gets divisor 10 and tiers at 50, 150 and 300.
        /// </summary>
        public readonly MinigameScore ColourStarsScore = Score("ColourStarsScore", 10, 50, 150, 300);
        public readonly MinigameScore FruitCatcherScore = Score("FruitCatcherScore", 2, 10, 20, 30);
        public readonly MinigameTimer FruitCatcherTimer;
        public readonly GameEvent FruitCaught = Event("FruitCaught");
        public readonly GameEvent BombCaught = Event("BombCaught");
        public readonly MinigameScore CakeStackScore = Score("CakeStackScore", 1, 5, 15, 30);
        public readonly GameEvent CakeStackPerfect = Event("CakeStackPerfect");
        public readonly SoundEffectCommand Perfect = Sound("Perfect", "perfect");
        public readonly MinigameScore InfiniteClimberScore = Score("InfiniteClimberScore", 1, 10, 25, 50);
        public readonly GameEvent MinigameTimeElapsed = Event("MinigameTimeElapsed");
        public readonly GameEvent PianoTileClicked = Event("PianoTileClicked");
        public readonly GameEvent PianoTileBonus = Event("PianoTileBonus");
        public readonly GameEvent Landed = Event("Landed");
        public readonly GameEvent Lost = Event("Lost");
        public readonly GameEvent TetrisGameOver = Event("TetrisGameOver");

        public readonly UnicornStatus UnicornStatus;
        public readonly ConsumeItem ConsumeItem;
        public readonly AddSecondaryStats Clean, Pat;

        public GameAssets()
        {
            // This must come before the Text calls below, which store this object in each
            // LocalizedString; English starts as the selected language.
            LanguageOptions = Host.Asset<LanguageOptions>("LanguageOptions", o => o
                .Set("_selected", English)
                .Set("_languages", new List<Language> { English, Spanish }));
            TitleGameOver = Text("TitleGameOver", "Game over", "Fin del juego");
            TitleTierOne = Text("TitleTierOne", "Good!", "¡Bien!");
            TitleTierTwo = Text("TitleTierTwo", "Great!", "¡Genial!");
            TitleTierThree = Text("TitleTierThree", "Amazing!", "¡Increíble!");
            Kitchen = Text("RoomKitchen", "Kitchen", "Cocina");
            Bathroom = Text("RoomBathroom", "Bathroom", "Baño");
            Bedroom = Text("RoomBedroom", "Bedroom", "Dormitorio");
            Playroom = Text("RoomPlayroom", "Playroom", "Sala de juegos");
            Quit = Text("LabelQuit", "Quit", "Salir");

            // Database has to exist before FoodCategories, GiftRewards and ApparelCategories,
            // because they look items and apparel up in it by id and throw if an id is missing.
            Database = NewDatabase();
            FoodCategories = new List<ItemCategory> { Category("Food", "apple", "carrot", "cake"), Category("Drinks", "juice", "energy-potion") };
            // There are two rewards, with chances of 70 and 30 that add to 100: 25 coins, or two
            // cakes found through Item.
            GiftRewards = new UnicornReward[]
            {
                Host.Asset<GoldReward>("GoldReward", r => r.Set("_chance", 70).Set("_quantity", 25).Set("_image", new Sprite("coins"))),
                Host.Asset<ItemReward>("CakeReward", r => r.Set("_chance", 30).Set("_quantity", 2).Set("_item", Item("cake"))),
            };
            // Every apparel id created in NewDatabase appears in exactly one of these seven
            // categories, and each id must exist there or Single throws.
            ApparelCategories = new List<ApparelCategory>
            {
                Wardrobe("body", "body-pink", "body-white"), Wardrobe("eyes", "eyes-green", "eyes-blue"), Wardrobe("hair", "hair-long", "hair-short"),
                Wardrobe("horns", "horn-spiral", "horn-basic"), Wardrobe("marks", "mark-star"), Wardrobe("tails", "tail-fluffy"), Wardrobe("wings", "wings-feather"),
            };
            UnicornStatus = Host.Asset<UnicornStatus>("UnicornStatus", s =>
            {
                // The arguments are the starting value, the maximum, the change per minute and the
                // change per minigame; Happiness, for example, starts at 70 of 100 with a
                // per-minigame change of -10. The starting values match StartingModel.
                Stat(s.Stats.Food, 80, 100, 0.5f, 5);
                Stat(s.Stats.Happiness, 70, 100, 0.5f, -10);
                Stat(s.Stats.Energy, 80, 100, 0.3f, 10);
                // Hygiene and Pat start at zero, and each gets its own full-stat bonus asset built
                // by Bonus.
                Stat(s.SecondaryStats.Hygiene, 0, 100, 1f, 5);
                Stat(s.SecondaryStats.Pat, 0, 100, 2f, 0);
                s.SecondaryStats.Hygiene.Set("_fullStatBonus", Bonus(s, "HygieneBonus"));
                s.SecondaryStats.Pat.Set("_fullStatBonus", Bonus(s, "PatBonus"));
                // Stat changes are wired to StatsChanged and coin gains to CoinsEarned; both
                // events come from field initializers, so they already exist here.
                s.Stats.Set("_onStatsChanged", StatsChanged);
                s.Coins.OnCoinsEarned = CoinsEarned;
                // The L suffix makes these two values long rather than int.
                s.Set("_timeInSecondsToApplyRates", 5L)
                    .Set("_timeInSecondsToRestoreEnergyWhileSleeping", 60L)
                    .Set("_energyRestoredPerSecond", 0.1f);
            });
            // The timer is set to 30, with MinigameEnd as its end-game event.
            FruitCatcherTimer = Host.Asset<MinigameTimer>("FruitCatcherTimer", t => t.Set("_time", 30).Set("_endGameEvent", MinigameEnd));
            // ConsumeItem, Clean and Pat all hold the single UnicornStatus, so it must be assigned
            // before them; Clean adds 25 hygiene and Pat adds 20 pat.
            ConsumeItem = Host.Asset<ConsumeItem>("ConsumeItem", c => c.Set("_unicorn", UnicornStatus));
            Clean = Host.Asset<AddSecondaryStats>("Clean", c => c.Set("_unicorn", UnicornStatus).Set("_hygiene", 25f));
            Pat = Host.Asset<AddSecondaryStats>("Pat", c => c.Set("_unicorn", UnicornStatus).Set("_pat", 20f));
        }

        /// <summary>Every consumable, apparel and colour, ids unique.</summary>
        private static UnicornDatabase NewDatabase()
        {
            // Each colour is created once and shared: the palettes and the Resources list below
            // hold the same objects.
            var white = Colour("color-white", Color.white);
            var pink = Colour("color-pink", new Color(1f, 0.6f, 0.8f));
            var purple = Colour("color-purple", new Color(0.6f, 0.3f, 0.9f));
            var blue = Colour("color-blue", Color.blue);
            var gold = Colour("color-gold", Color.yellow);
            var hornColours = Palette("HornPalette", gold, white, pink);
            var hairColours = Palette("HairPalette", pink, purple, blue);
            // Unique apparel carries a fixed colour. Colored apparel gets a model prefab and
            // optional primary and secondary palettes, and only hair-long is given both.
            var apparels = new Apparel[]
            {
                Unique<BodyColor>("body-white", 0, Color.white),
                Unique<BodyColor>("body-pink", 50, new Color(1f, 0.6f, 0.8f)),
                Unique<EyeColor>("eyes-blue", 0, Color.blue),
                Unique<EyeColor>("eyes-green", 30, Color.green),
                Colored<Horn>("horn-basic", 0, "Horn", hornColours, null),
                Colored<Horn>("horn-spiral", 80, "SpiralHorn", hornColours, null),
                Colored<Hairstyle>("hair-short", 0, "ShortHair", hairColours, null),
                Colored<Hairstyle>("hair-long", 100, "LongHair", hairColours, hairColours),
                Colored<TailApparel>("tail-fluffy", 0, "FluffyTail", hairColours, null),
                Colored<Mark>("mark-star", 60, "StarMark", null, null),
                Colored<Wings>("wings-feather", 150, "FeatherWings", hairColours, null),
            };
            // The arguments are the id, the price and the food, happiness and energy
            // differentials; apple, for instance, costs 5 and gives 10 food and 2 happiness.
            var items = new[]
            {
                Food("apple", 5, 10, 2, 0),
                Food("carrot", 5, 8, 1, 2),
                Food("cake", 15, 20, 10, 0),
                Food("juice", 10, 5, 5, 10),
                Food("energy-potion", 30, 0, 0, 50),
            };
            // As the editor does: the assets sit in Resources and the database gathers them.
            Host.Resources.AddRange(apparels);
            Host.Resources.AddRange(new[] { white, pink, purple, blue, gold });
            Host.Resources.AddRange(items);
            // Creating and rebuilding the database must follow the three AddRange calls; if it ran
            // earlier, lookups by these ids would find nothing.
            var database = Host.Asset<UnicornDatabase>("UnicornDatabase");
            database.RebuildDatabase();
            return database;
        }

        /// <summary>
        /// Single throws InvalidOperationException when no item, or more than one, has the id, so a
        /// misspelt id in a category or reward fails during construction.
        /// </summary>
        public Consumable Item(string id) => Database.Items.Single(i => i.Id == id);

        /// <summary>
        /// The sprite name is the lower-cased category name with a prefix, so Drinks gets
        /// category-drinks; the items keep the order they are given in.
        /// </summary>
        private ItemCategory Category(string name, params string[] items) =>
            Host.Asset<ItemCategory>(name, c => c
                .Set("_name", name)
                .Set("_sprite", new Sprite("category-" + name.ToLowerInvariant()))
                .Set("_items", items.Select(Item).ToList()));

        /// <summary>An apparel store category; the store sorts its apparel by price.</summary>
        private ApparelCategory Wardrobe(string name, params string[] apparels) =>
            Host.Asset<ApparelCategory>("Apparel" + name, c => c
                .Set("_thumbnail", new Sprite("wardrobe-" + name))
                .Set("_thumbnailTint", Color.white)
                .Set("_apparels", apparels.Select(id => Database.Apparels.Single(a => a.Id == id)).ToList()));

        /// <summary>
        /// Coin packs are consumable products, so they can be bought more than once.
        /// </summary>
        private static PurchaseCoins CoinPack(string name, string id, int coins) =>
            Host.Asset<PurchaseCoins>(name, p => p.Set("_id", id).Set("_type", UnityEngine.Purchasing.ProductType.Consumable).Set("_coinAmount", coins));

        private static ApparelColor Colour(string id, Color main) =>
            Host.Asset<ApparelColor>(id, c => c.Set("_id", id).Set("_main", main));

        private static ApparelColorPalette Palette(string name, params ApparelColor[] colours) =>
            Host.Asset<ApparelColorPalette>(name, p => p.Set("_colors", colours));

        /// <summary>
        /// This is used for body and eye colours; the thumbnail sprite takes the apparel id as its
        /// name.
        /// </summary>
        private static Apparel Unique<T>(string id, int price, Color color) where T : UniqueColorApparel =>
            Host.Asset<T>(id, a => a.Set("_id", id).Set("_price", price).Set("_color", color).Set("_thumbnail", new Sprite(id)));

        /// <summary>A part with its model: a prefab holding the EquippedApparel and its meshes.</summary>
        private static Apparel Colored<T>(string id, int price, string model, ApparelColorPalette primary, ApparelColorPalette secondary) where T : ColoredApparel
        {
            // Each call makes its own prefab named after the model, with a Main child and a Detail
            // child. Each child holds one SpriteMeshInstance, which EquippedApparel receives as a
            // one-element array.
            var prefab = Host.Prefab(model);
            var main = Build.Obj(model + "Main", prefab.transform).Add<SpriteMeshInstance>();
            var second = Build.Obj(model + "Detail", prefab.transform).Add<SpriteMeshInstance>();
            var equipped = prefab.Add<EquippedApparel>(e => e.Set("_mainMesh", new[] { main }).Set("_secondaryMesh", new[] { second }));
            return Host.Asset<T>(id, a =>
            {
                // The palettes are assigned straight to fields and the rest goes through Set;
                // parts with no palette, such as mark-star, store null.
                a._primaryColorPalette = primary;
                a._secondaryColorPalette = secondary;
                a.Set("_id", id).Set("_price", price).Set("_model", equipped).Set("_thumbnail", new Sprite(id));
            });
        }

        /// <summary>
        /// PrimaryStatsDifferential takes food, happiness and energy in that order, matching the
        /// parameter order here.
        /// </summary>
        private static Consumable Food(string id, int price, float food, float happiness, float energy) =>
            Host.Asset<Consumable>(id, c => c
                .Set("_id", id)
                .Set("_price", price)
                .Set("_sprite", new Sprite(id))
                .Set("_stats", new PrimaryStatsDifferential(food, happiness, energy)));

        /// <summary>What a new player starts with (a unicorn that wants its first bath): the DataModelPersister's model in the Home scene.</summary>
        public static UnicornModel StartingModel() => new UnicornModel
        {
            food = 80,
            happiness = 70,
            energy = 80,
            hygiene = 0,
            pat = 0,
            coins = 100,
            items = new List<UnicornModelItem>
            {
                new UnicornModelItem { id = "apple", unlocked = true, quantity = 3 },
                new UnicornModelItem { id = "carrot", unlocked = true, quantity = 2 },
                new UnicornModelItem { id = "cake", unlocked = true, quantity = 1 },
            },
            apparels = new List<UnicornModelApparel>
            {
                new UnicornModelApparel { id = "body-white", unlocked = true, purchased = true },
                new UnicornModelApparel { id = "eyes-blue", unlocked = true, purchased = true },
                new UnicornModelApparel { id = "horn-basic", unlocked = true, purchased = true },
                new UnicornModelApparel { id = "hair-short", unlocked = true, purchased = true },
                new UnicornModelApparel { id = "tail-fluffy", unlocked = true, purchased = true },
            },
            equipment = new UnicornModelEquipment
            {
                bodyColor = new UnicornModelEquipmentSlot { id = "body-white" },
                eyesColor = new UnicornModelEquipmentSlot { id = "eyes-blue" },
                horn = new UnicornModelEquipmentSlot { id = "horn-basic", primaryColorId = "color-gold" },
                hair = new UnicornModelEquipmentSlot { id = "hair-short", primaryColorId = "color-pink" },
                tail = new UnicornModelEquipmentSlot { id = "tail-fluffy", primaryColorId = "color-pink" },
                wings = new UnicornModelEquipmentSlot(),
                mark = new UnicornModelEquipmentSlot(),
            },
        };

        /// <summary>
        /// This sets the four serialized fields on a stat that already belongs to UnicornStatus, so
        /// nothing needs to be returned.
        /// </summary>
        private static void Stat(PetStat stat, float value, float max, float perMinute, float perMinigame) =>
            stat.Set("_value", value).Set("_max", max).Set("_differentialPerMinute", perMinute).Set("_differentialPerMinigame", perMinigame);

        /// <summary>
        /// Each bonus grants 0 food, 10 happiness, 0 energy and 5 coins, with a 60-second cooldown,
        /// and holds the UnicornStatus it applies to.
        /// </summary>
        private static PetStatBonus Bonus(UnicornStatus status, string name) =>
            Host.Asset<PetStatBonus>(name, b => b
                .Set("_unicorn", status)
                .Set("_statsEarned", new PrimaryStatsDifferential(0, 10, 0))
                .Set("_coinsEarned", 5)
                .Set("_cooldownInSeconds", 60L));

        /// <summary>
        /// The scene name goes to _scene as given, and the flag to _checkEnergy.
        /// </summary>
        private static GameNavigation Navigation(string name, string scene, bool checkEnergy) =>
            Host.Asset<GameNavigation>(name, n => n.Set("_scene", scene).Set("_checkEnergy", checkEnergy));

        /// <summary>
        /// An event asset carries only its name.
        /// </summary>
        private static GameEvent Event(string name) => Host.Asset<GameEvent>(name);

        /// <summary>
        /// The clip is assigned straight to the field, as a blank placeholder clip named by the
        /// second argument.
        /// </summary>
        private static SoundEffectCommand Sound(string name, string clip) =>
            Host.Asset<SoundEffectCommand>(name, s => s._clip = new AudioClip(clip));

        /// <summary>
        /// This is public, unlike the other helpers, so it can be called from outside this class.
        /// </summary>
        public static MinigameScore Score(string name, int coinDivisor, int one, int two, int three) =>
            Host.Asset<MinigameScore>(name, s => s
                .Set("_scoreToCoinDivisor", coinDivisor)
                .Set("_scoreTierOne", new MinigameScore.ScoreTier().Set("_score", one))
                .Set("_scoreTierTwo", new MinigameScore.ScoreTier().Set("_score", two))
                .Set("_scoreTierThree", new MinigameScore.ScoreTier().Set("_score", three)));

        /// <summary>
        /// Each string holds one entry per language, English first, plus the shared
        /// LanguageOptions; because it reads instance fields, it may run only after the constructor
        /// has set LanguageOptions.
        /// </summary>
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
