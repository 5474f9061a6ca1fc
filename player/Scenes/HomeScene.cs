/*
 * Assembles the Home scene in code. The unicorn is built first, together with its animator
 * controller, so that the status listener at the end can call its control, animation and
 * expression components. Everything else is laid out on one canvas in pixel units. Rooms, status
 * bars, coins, quit, the action bar with four panels, the food store, the wardrobe and the gift
 * panel are each wired to the shared UnicornStatus asset or to GameAssets events. One
 * GameEventListener turns those events into calls on the bars, coins, status and unicorn. The
 * stores and the gift panel are built hidden and opened by their buttons.
 */
using System.Collections.Generic;
using Anima2D;
using Assets.Scripts.ApparelStore;
using Assets.Scripts.Common.Advertising;
using Assets.Scripts.Home;
using Assets.Scripts.Home.States;
using Assets.Scripts.Store;
using Assets.Scripts.Unicorn.Home;
using Assets.Scripts.Utils.StateMachineBehaviours;
using Assets.Scripts.Unicorn;
using Assets.Scripts.Unicorn.Apparel.Equipment;
using Assets.Scripts.Utils;
using Assets.Scripts.Utils.Events;
using Assets.Scripts.Utils.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Player.Build;

namespace Player.Scenes
{
    /// <summary>
    /// The Home scene, the game's first: the status bars and coins, the rooms (Kitchen, Bathroom,
    /// Bedroom, Playroom) with Back and Forward, the unicorn, the night lamp in the bedroom, the
    /// action bar (the food carousel and store, the sponge, the wardrobe, the games), the gift and
    /// the quit button. The canvas is laid out in screen pixels (720 x 1280) and scaled into the
    /// camera's world units.
    /// </summary>
    public static class HomeScene
    {
        /// <summary>
        /// This is the pixel width of one room; rooms are laid side by side exactly this far apart
        /// inside RoomsContent.
        /// </summary>
        public const float RoomWidth = 720f;
        /// <summary>
        /// This is the bedroom's position in the names array below. It picks the room that gets the
        /// lamp and is also given to RoomsComponent, so it must follow any change to that array's
        /// order.
        /// </summary>
        public const int BedroomIndex = 2;

        public static void Build(GameAssets assets)
        {
            var status = assets.UnicornStatus;

            Camera();
            EventSystem();
            Audio();

            var unicorn = Unicorn(assets);
            var control = unicorn.GetComponent<UnicornAtHomeControl>();
            var animations = unicorn.GetComponent<UnicornAnimationsController>();
            var expression = unicorn.GetComponent<ExpressionPicker>();

            var canvasObject = Obj("Canvas");
            canvasObject.Add<Canvas>();
            var canvas = canvasObject.transform;
            // Maps pixels to world units: 1280 px high becomes 1280 / 128 = 10 units and 720 px
            // becomes 5.625, so every UI size and position below is written in pixels.
            canvas.localScale = new Vector3(1f / 128, 1f / 128, 1);

            var rooms = UI("Rooms", canvas, 0, 0, RoomWidth, 1280);
            var content = UI("RoomsContent", rooms.transform, 0, 0, RoomWidth, 1280);
            // The array order is the left-to-right room order: child 0 becomes RoomsComponent's
            // start item, and child BedroomIndex receives the lamp.
            var names = new[] { assets.Kitchen, assets.Bathroom, assets.Bedroom, assets.Playroom };
            for (int i = 0; i < names.Length; i++)
            {
                // Room i sits at x = i × 720, so Kitchen is at 0, Bathroom at 720, Bedroom at 1440
                // and Playroom at 2160. The object is named after its asset's name minus the first
                // four characters, and Substring throws if that name is shorter than four. The
                // image name is room- followed by that name in lower case.
                var room = UI(names[i].name.Substring(4), content.transform, i * RoomWidth, 0, RoomWidth, 1280);
                Image(room, "room-" + room.name.ToLowerInvariant(), false);
                var title = UI("Title", room.transform, 0, 400, 400, 80);
                // The title starts empty; the LocalizedTextUI added next is given the room's
                // string asset.
                Text(title, "");
                title.Add<LocalizedTextUI>(t => t.Set("_string", names[i]));
            }
            var roomsComponent = rooms.Add<RoomsComponent>(r => r
                .Set("_unicorn", status)
                .Set("_moveEndEvent", assets.RoomMoveEnd)
                .Set("_content", content.transform)
                .Set("_startItem", content.transform.GetChild(0))
                .Set("_bedroomIndex", BedroomIndex)
                .Set("_animationDuration", 0.5f));
            // The lamp is a child of the bedroom, placed at (200, -150) pixels from that room's
            // centre, so it moves with the room's content.
            var lamp = UI("Lamp", content.transform.GetChild(BedroomIndex), 200, -150, 120, 160);
            var nightLamp = lamp.Add<NightLampComponent>(n => n.Set("_unicorn", status).Set("_lightOffEvent", assets.LightOff).Set("_lightOnEvent", assets.LightOn));
            // Back and Forward are children of the canvas rather than of the rooms, 300 px either
            // side of centre.
            SoundButton(assets, UI("Back", canvas, -300, 0, 100, 100), roomsComponent.OnBack);
            SoundButton(assets, UI("Forward", canvas, 300, 0, 100, 100), roomsComponent.OnForward);
            SoundButton(assets, lamp, nightLamp.ToggleSleep);

            var bars = UI("StatusBar", canvas, 0, 560, 700, 60);
            // Each gauge is a 200-px Slider, placed at x -240, 0 and 240 inside the 700-px bar.
            Slider Bar(string name, float x) => UI(name, bars.transform, x, 0, 200, 40).Add<Slider>();
            var barsComponent = bars.Add<UnicornStatusBarComponent>(b => b
                .Set("_unicornStatus", status)
                .Set("_foodGauge", Bar("FoodBar", -240))
                .Set("_energyGauge", Bar("EnergyBar", 0))
                .Set("_hapinessGauge", Bar("HappinessBar", 240)));
            var coins = UI("Coins", canvas, 280, 480, 120, 60);
            Text(coins, "");
            var coinsController = coins.Add<UnicornCoinsController>(c => c.Set("_status", status));

            var quit = UI("Quit", canvas, -300, 480, 100, 60);
            var quitLabel = UI("Label", quit.transform, 0, 0, 100, 60).Add<LocalizedTextMesh>(t => t.Set("_string", assets.Quit));
            // With raycastTarget off, the label's text does not catch taps, so they reach the Quit
            // button beneath it.
            quitLabel.GetComponent<TextMeshProUGUI>().raycastTarget = false;
            SoundButton(assets, quit, quit.Add<ApplicationQuit>().Quit);

            var actionBar = UI("ActionBar", canvas, 0, -560, 720, 160);
            var tabs = new[] { "Food", "Bath", "Bed", "Games" };
            var panels = new GameObject[tabs.Length];
            // Every tab gets a panel 140 px above the tab row. The indices are 0 Food, 1 Bath, 2
            // Bed and 3 Games, and the lines below rely on that order.
            for (int i = 0; i < tabs.Length; i++)
            {
                panels[i] = UI(tabs[i] + "Panel", actionBar.transform, 0, 140, 720, 120);
                Image(panels[i], "panel-" + tabs[i].ToLowerInvariant(), false);
            }
            // StartIndex 0 names the Food panel.
            var bar = actionBar.Add<ActionBarController>(a => a.Set("Panels", panels).Set("StartIndex", 0));
            FoodCarousel(assets, panels[0].transform);
            Sponge(assets, panels[1].transform);
            // The store, the wardrobe and later the gift panel are added to the canvas after the
            // action bar, so as later siblings they draw above it when shown.
            var store = FoodStore(assets, canvas);
            SoundButton(assets, UI("Store", panels[0].transform, 290, 0, 100, 100), () => store.SetActive(true));
            // The wardrobe is given the UnicornEquipment of the unicorn built above, which is the
            // one it dresses.
            var wardrobe = ApparelStore(assets, canvas, unicorn.GetComponent<UnicornEquipment>());
            SoundButton(assets, UI("Wardrobe", panels[2].transform, 290, 0, 100, 100), () => wardrobe.SetActive(true));
            var games = new[]
            {
                ("Stars", assets.PlayColourStars), ("Fruit", assets.PlayFruitCatcher), ("Cake", assets.PlayCakeStack),
                ("Climb", assets.PlayInfiniteClimber), ("Piano", assets.PlayPianoTiles), ("Tower", assets.PlayTetrisTower),
            };
            for (int i = 0; i < games.Length; i++)
            {
                // The six buttons are 110 px wide and 120 apart, at x = -300, -180, -60, 60, 180
                // and 300. Each is named after its scene asset and calls that asset's Load.
                LabelButton(assets, games[i].Item2.name, panels[3].transform, -300 + 120 * i, 0, games[i].Item1, games[i].Item2.Load, 110, 100);
            }
            for (int i = 0; i < tabs.Length; i++)
            {
                // Each pass keeps its own copy of i for the lambda. Capturing i itself would leave
                // every tab calling ShowPanel(4), past the last panel.
                var index = i;
                SoundButton(assets, UI(tabs[i] + "Tab", actionBar.transform, -270 + 180 * i, 0, 160, 100), () => bar.ShowPanel(index));
            }

            GiftPanel(assets, canvas);

            // LightOff and LightOn are the events given to the lamp above, and each one reaches
            // the status asset, the control and the animations. UnicornCleaned is raised by the
            // Scrubbing animator state.
            Obj("StatusListener").Add<GameEventListener>(l => l.eventAndResponses = new List<EventAndResponse>
            {
                Response(assets.StatsChanged, barsComponent.UpdateStatus, expression.PickExpression),
                Response(assets.CoinsEarned, coinsController.UpdateText),
                Response(assets.LightOff, status.Sleep, control.Sleep, animations.Sleep),
                Response(assets.LightOn, status.WakeUp, control.WakeUp, animations.WakeUp),
                Response(assets.FoodPicked, control.PickFood),
                Response(assets.SpongePicked, control.PickSponge),
                Response(assets.SpongeDropped, control.DropSponge),
                Response(assets.UnicornCleaned, control.UpdateUnicornDirt),
            });
        }

        /// <summary>The food carousel: the current food, dragged onto the unicorn, between its neighbours' buttons.</summary>
        private static void FoodCarousel(GameAssets assets, Transform panel)
        {
            var food = UI("Food", panel, 0, 0, 100, 100);
            Image(food);
            // The previous and next images are 80 px, placed 180 px either side of the current
            // food. The same images are handed to FoodComponent and also act as its two buttons.
            var previous = Image(UI("PreviousFood", panel, -180, 0, 80, 80));
            var next = Image(UI("NextFood", panel, 180, 0, 80, 80));
            // _consumeItem is the same asset whose Execute the Eating animator state runs.
            var carousel = food.Add<FoodComponent>(f => f
                .Set("_consumeItem", assets.ConsumeItem)
                .Set("_inventory", assets.Inventory)
                .Set("_foodPickedEvent", assets.FoodPicked)
                .Set("_previous", previous)
                .Set("_next", next));
            SoundButton(assets, previous.gameObject, carousel.Previous);
            SoundButton(assets, next.gameObject, carousel.Next);
        }

        /// <summary>
        /// The food store, closed at first: the category buttons, then the rows of the category
        /// chosen (picture, food, happiness and energy, price, owned count); a row's button buys it.
        /// </summary>
        private static GameObject FoodStore(GameAssets assets, Transform canvas)
        {
            var store = UI("FoodStore", canvas, 0, 40, 680, 880);
            Image(store, "food-store");
            // Categories and Items occupy the same rectangle under the header buttons, and
            // StoreController is given both transforms.
            var categories = UI("Categories", store.transform, 0, -40, 600, 700);
            categories.Add<VerticalLayoutGroup>(l => l.spacing = 20);
            var items = UI("Items", store.transform, 0, -40, 640, 700);
            var content = UI("ItemsContent", items.transform, 0, 0, 640, 700);
            content.Add<VerticalLayoutGroup>(l => l.spacing = 10);
            // Back starts with no action. It is wired to DisplayCategories only once the
            // controller exists, which in turn needs the prefabs built below.
            var back = LabelButton(assets, "BackToCategories", store.transform, -200, 380, "Back", null);
            LabelButton(assets, "CloseStore", store.transform, 200, 380, "Close", () => store.SetActive(false));

            var categoryPrefab = Host.Prefab("Category");
            // The image created on the prefab is passed straight in as the component's _image, and
            // the prefab is sized to a 600 x 150 row.
            var category = categoryPrefab.Add<CategoryComponent>(c => c.Set("_image", Image(categoryPrefab)));
            ((RectTransform)categoryPrefab.transform).sizeDelta = new Vector2(600, 150);
            SoundButton(assets, categoryPrefab, category.SelectCategory);

            var itemPrefab = Host.Prefab("Item");
            Image(itemPrefab, "store-row");
            ((RectTransform)itemPrefab.transform).sizeDelta = new Vector2(640, 110);
            // The text fields are 90 px wide at x -150, -50, 50, 150 and 250, to the right of the
            // picture at -260.
            Text Field(string name, float x) => Text(UI(name, itemPrefab.transform, x, 0, 90, 60), "");
            var item = itemPrefab.Add<ItemComponent>(i => i
                .Set("_image", Image(UI("Picture", itemPrefab.transform, -260, 0, 90, 90), null, false))
                .Set("_foodAmount", Field("Food", -150))
                .Set("_hapinessAmount", Field("Happiness", -50))
                .Set("_energyAmount", Field("Energy", 50))
                .Set("_price", Field("Price", 150))
                .Set("_quantity", Field("Owned", 250)));
            // The whole row acts as the button that calls Purchase.
            SoundButton(assets, itemPrefab, item.Purchase);

            var controller = store.Add<StoreController>(c => c
                .Set("_unicornStatus", assets.UnicornStatus)
                .Set("_categories", assets.FoodCategories)
                .Set("_categoriesTransform", categories.transform)
                .Set("_categoryPrefab", category)
                .Set("_itemsTransform", items.transform)
                .Set("_itemsContentTransform", content.transform)
                .Set("_itemPrefab", item)
                .Set("_displayCategoriesButton", back.GetComponent<Button>()));
            back.GetComponent<Button>().onClick.AddPersistentListener(controller.DisplayCategories);
            // The store is hidden only after all wiring is done; the Store button on the Food
            // panel shows it again.
            store.SetActive(false);
            return store;
        }

        /// <summary>
        /// The apparel store, closed at first, above the unicorn it dresses: category buttons, then
        /// the category's apparel cheapest first, then the swatches of the chosen apparel's palette.
        /// Choosing an apparel puts it on the unicorn; the buy button shows the price of one not owned.
        /// </summary>
        private static GameObject ApparelStore(GameAssets assets, Transform canvas, UnicornEquipment equipment)
        {
            var store = UI("ApparelStore", canvas, 0, 260, 680, 300);
            Image(store, "apparel-store");
            // Row builds a 660 x 100 view with a horizontal-layout content inside it and returns
            // that content. The view is recovered later as the content's parent.
            RectTransform Row(string name)
            {
                var view = UI(name, store.transform, 0, 0, 660, 100);
                return (RectTransform)UI(name + "Content", view.transform, 0, 0, 660, 100).Add<HorizontalLayoutGroup>(l => l.spacing = 10).transform;
            }
            // Builds an 84 x 84 image prefab, puts T on it with that image, and makes the whole
            // prefab a button. The button's action is picked from the component by onClick, as in
            // c => c.Equip.
            T Prefab<T>(string name, System.Func<T, UnityAction> onClick) where T : MonoBehaviour
            {
                var prefab = Host.Prefab(name);
                var image = Image(prefab);
                ((RectTransform)prefab.transform).sizeDelta = new Vector2(84, 84);
                var component = prefab.Add<T>(c => c.Set("_image", image));
                SoundButton(assets, prefab, onClick(component));
                return component;
            }
            var categories = Row("ApparelCategories");
            var items = Row("ApparelList");
            var colors = Row("Palette");
            var back = LabelButton(assets, "BackToWardrobe", store.transform, -230, 110, "Back", null);
            var palette = LabelButton(assets, "PaletteButton", store.transform, 0, 110, "Colours", null);
            // The buy button starts with an empty label. Its Text is renamed Price and handed to
            // the controller as the price display.
            var buy = LabelButton(assets, "Buy", store.transform, 230, -110, "", null);
            buy.GetComponentInChildren<Text>().name = "Price";
            LabelButton(assets, "CloseWardrobe", store.transform, 230, 110, "Close", () => store.SetActive(false));

            var controller = store.Add<ApparelStoreController>(c => c
                .Set("_categories", assets.ApparelCategories)
                .Set("_unicornStatus", assets.UnicornStatus)
                .Set("_unicornEquipment", equipment)
                .Set("_unicornApparel", assets.UnicornApparel)
                .Set("_buyButton", buy.GetComponent<Button>())
                .Set("_purchaseButtonPrice", buy.GetComponentInChildren<Text>()));
            // Each of the three sections pairs a view, which is the row's parent, with its content
            // and its item prefab. Categories and the palette are also given the button that
            // displays them.
            controller.Set("_category", new ApparelStoreController.Categories { _transform = (RectTransform)categories.parent, _content = categories }
                .Set("_prefab", Prefab<ApparelCategoryComponent>("ApparelCategory", c => c.SelectCategory))
                .Set("_displayButton", back.GetComponent<Button>()));
            controller.Set("_item", new ApparelStoreController.Items()
                .Set("_transform", items.parent).Set("_content", items)
                .Set("_prefab", Prefab<ApparelListItemComponent>("Apparel", c => c.Equip)));
            controller.Set("_color", new ApparelStoreController.Colors()
                .Set("_displayButton", palette.GetComponent<Button>()).Set("_transform", colors.parent).Set("_content", colors)
                .Set("_prefab", Prefab<ApparelColorComponent>("Swatch", c => c.SelectApparelColor)));
            // These listeners are added only now because the controller they call is created after
            // the buttons.
            back.GetComponent<Button>().onClick.AddPersistentListener(controller.DisplayCategories);
            palette.GetComponent<Button>().onClick.AddPersistentListener(controller.ToggleColorPalette);
            buy.GetComponent<Button>().onClick.AddPersistentListener(controller.Purchase);
            store.SetActive(false);
            return store;
        }

        /// <summary>
        /// The gift for a video: the gift button shows while a rewarded ad is loaded and opens the
        /// panel on its instructions; the video plays behind the loader, then the gift appears and
        /// a tap opens it (confetti, one reward by weight, its picture and quantity).
        /// </summary>
        private static void GiftPanel(GameAssets assets, Transform canvas)
        {
            var panel = UI("GiftPanel", canvas, 0, 0, 680, 1000);
            Image(panel, "gift-panel");
            var instructions = UI("Instructions", panel.transform, 0, 100, 600, 300);
            Text(instructions, "Watch a video to get a gift!");
            var loader = UI("Loader", panel.transform, 0, 0, 120, 120);
            Image(loader, "loader", false);
            loader.Add<Rotate>();
            // The loader is built hidden and handed to the controller as _loader.
            loader.SetActive(false);
            var error = UI("ErrorMessage", panel.transform, 0, -200, 600, 100);
            Text(error, "No video right now. Try again later.");
            var gift = UI("Gift", panel.transform, 0, 0, 300, 300);
            Image(gift, "gift");
            var giftAnimator = gift.Add<Animator>();
            var picture = Image(UI("RewardPicture", gift.transform, 0, 0, 150, 150), null, false);
            var quantity = UI("RewardQuantity", gift.transform, 0, -120, 200, 60).Add<TextMeshProUGUI>(t => t.raycastTarget = false);
            ParticleSystem Confetti(string name, float x) => Obj(name, panel.transform, x, 380).Add<ParticleSystem>();
            // Close sits at the panel's top right, and all it does is hide the panel.
            var close = LabelButton(assets, "CloseGift", panel.transform, 230, 440, "Close", () => panel.SetActive(false));
            var controller = panel.Add<UnicornVideoRewardController>(c => c
                .Set("_rewards", assets.GiftRewards)
                .Set("_unicorn", assets.UnicornStatus)
                .Set("_instructions", instructions)
                .Set("_gift", giftAnimator)
                .Set("_closeButton", close)
                .Set("_confetti", new[] { Confetti("ConfettiLeft", -250), Confetti("ConfettiRight", 250) })
                .Set("_rewardImage", picture)
                .Set("_rewardQuantity", quantity)
                .Set("_loader", loader)
                .Set("_errorMessage", error));
            // Play is a child of Instructions, 100 px below their centre, so it is active only
            // while the instructions are.
            LabelButton(assets, "PlayVideo", instructions.transform, 0, -100, "Play", controller.Play);
            SoundButton(assets, gift, controller.GiveReward);
            panel.SetActive(false);

            // The gift button lives on the canvas outside the panel, so it stays visible while the
            // panel is hidden.
            var giftButton = UI("GiftButton", canvas, 300, 380, 100, 100);
            giftButton.Add<PulseScale>(p => p.Set("_stopOnMouseOver", true));
            // The panel is activated first, and only then is Restart called on its controller.
            SoundButton(assets, giftButton, () =>
            {
                panel.SetActive(true);
                controller.Restart();
            });
            // DisplayOnAdsReady is attached to the canvas rather than to the button, and is given
            // the gift button as its target.
            canvas.gameObject.Add<DisplayOnAdsReady>(d => d.Set("_target", giftButton));
        }

        /// <summary>The sponge: a trigger that meets the unicorn's collider while dragged over it.</summary>
        private static void Sponge(GameAssets assets, Transform panel)
        {
            var sponge = UI("Sponge", panel, 0, 0, 120, 100);
            Image(sponge, "sponge");
            // The 120 x 100 collider matches the sponge's pixel size. Under the canvas scale of
            // 1/128 that is about 0.94 x 0.78 world units, against the unicorn's 3 x 3 box.
            sponge.Add<BoxCollider2D>(c =>
            {
                c.size = new Vector2(120, 100);
                c.isTrigger = true;
            });
            // Unity reports 2D trigger contacts only when one of the pair has a Rigidbody2D;
            // gravityScale 0 keeps this body from falling.
            sponge.Add<Rigidbody2D>(b => b.gravityScale = 0);
            sponge.Add<SpongeComponent>(c => c
                .Set("_bubblesEmision", 5)
                .Set("_cleanCooldownInSeconds", 0.5f)
                .Set("_pickSpongeEvent", assets.SpongePicked)
                .Set("_dropSpongeEvent", assets.SpongeDropped));
        }

        /// <summary>
        /// The unicorn: a collider tagged Unicorn, its animator and plain controller, body, eye and
        /// dirt meshes, the apparel slots, the mouth the expression picker draws, idle animations.
        /// </summary>
        private static GameObject Unicorn(GameAssets assets)
        {
            var status = assets.UnicornStatus;
            // The unicorn lives in world units at y = -0.8, outside the canvas.
            var unicorn = Obj("Unicorn", null, 0, -0.8f);
            unicorn.tag = "Unicorn";
            unicorn.Add<BoxCollider2D>(c => c.size = new Vector2(3, 3));
            var animator = unicorn.Add<Animator>(a => a.runtimeAnimatorController = Controller(assets));

            SpriteMeshInstance Mesh(string name, Color color) => Obj(name, unicorn.transform).Add<SpriteMeshInstance>(m => m.color = color);
            var body = new[] { Mesh("Body", Color.white), Mesh("Head", Color.white) };
            var eyes = new[] { Mesh("EyeLeft", Color.white), Mesh("EyeRight", Color.white) };
            // The dirt colour has alpha 0, so the dirt mesh starts fully transparent. It is the
            // only mesh given to UnicornMeshController.
            var dirt = new[] { Mesh("Dirt", new Color(0.5f, 0.4f, 0.3f, 0)) };
            // Each apparel slot is a child transform at a fixed offset from the unicorn's centre,
            // for example the horn at (0.6, 1.4).
            EquipmentSlot Slot(string name, float x, float y) => new EquipmentSlot().Set("_slot", Obj(name, unicorn.transform, x, y).transform);

            unicorn.Add<UnicornMeshController>(m => m.Set("_dirtMeshes", dirt));
            unicorn.Add<UnicornEquipment>(e => e
                .Set("_unicornApparel", assets.UnicornApparel)
                .Set("_body", new UniqueMeshEquipmentSlot().Set("_meshes", body))
                .Set("_eyes", new UniqueMeshEquipmentSlot().Set("_meshes", eyes))
                .Set("_horn", Slot("HornSlot", 0.6f, 1.4f))
                .Set("_tail", Slot("TailSlot", -1.3f, 0))
                .Set("_wings", Slot("WingsSlot", -0.3f, 0.5f))
                .Set("_hair", Slot("HairSlot", 0.3f, 1.1f))
                .Set("_mark", Slot("MarkSlot", -0.6f, -0.2f))
                .Set("_combine", true));

            var mouth = Obj("Mouth", unicorn.transform, 0.7f, 0.4f).Add<SpriteRenderer>();
            ExpressionPicker.Expression Face(string sprite, float happiness) =>
                new ExpressionPicker.Expression().Set("_sprite", new Sprite(sprite)).Set("_happiness", happiness);
            // The four mouth sprites carry happiness values 0, 20, 40 and 80, listed in rising
            // order.
            unicorn.Add<ExpressionPicker>(p => p
                .Set("_unicorn", status)
                .Set("_mouth", mouth)
                .Set("_expressions", new List<ExpressionPicker.Expression> { Face("mouth-sad", 0), Face("mouth-neutral", 20), Face("mouth-smile", 40), Face("mouth-happy", 80) }));

            UnicornAnimationsController.RandomAnimation Idle(string trigger, int min, int max) =>
                new UnicornAnimationsController.RandomAnimation().Set("_trigger", trigger).Set("_randomMin", min).Set("_randomMax", max);
            // Blink is given the range 2 to 5, and TailWag 4 to 8.
            unicorn.Add<UnicornAnimationsController>(a => a
                .Set("_status", status)
                .Set("_animations", new[] { Idle("Blink", 2, 5), Idle("TailWag", 4, 8) }));
            // This component is added after UnicornMeshController, so the GetComponent call here
            // finds that component already on the object.
            unicorn.Add<UnicornAtHomeControl>(c => c
                .Set("_unicornMeshController", unicorn.GetComponent<UnicornMeshController>())
                .Set("_status", status)
                .Set("_mouseOverCooldownInSeconds", 1f)
                .Set("_animator", animator));
            unicorn.Add<CharacterMotion>();

            // The rig: bones the meshes hang on, solved in order by the IK group, and the head's
            // control, which sits on its bone; a shadow follows the unicorn.
            var headBone = Obj("HeadBone", unicorn.transform, 0.8f, 1f).Add<Bone2D>();
            Obj("TailBone", unicorn.transform, -1.2f, 0.2f).Add<Bone2D>();
            var ik = new List<Ik2D> { Obj("HeadIk", unicorn.transform).Add<Ik2D>(), Obj("TailIk", unicorn.transform).Add<Ik2D>() };
            unicorn.Add<IkGroup>(g => g.Set("m_IkComponents", ik));
            Obj("HeadControl", unicorn.transform).Add<Control>(c => c.Set("m_BoneTransform", headBone.transform));
            // The shadow is a top-level object kept 1.6 below the unicorn, so with the unicorn at
            // -0.8 it sits at y = -2.4.
            Obj("Shadow").Add<SpriteRenderer>(r => r.sprite = new Sprite("shadow")).gameObject.Add<Follow>(f =>
            {
                f.target = unicorn.transform;
                f.offset = new Vector3(0, -1.6f, 0);
            });
            return unicorn;
        }

        /// <summary>
        /// Awake on entry (the expression is picked, leftover triggers cleared on leaving), asleep
        /// after sleep, awake after wakeUp. Food picked, the unicorn waits for it a while; a click
        /// on it then eats the food. The sponge picked, the pointer moving over the unicorn scrubs
        /// it; the pointer moving over it while awake pats it.
        /// </summary>
        private static RuntimeAnimatorController Controller(GameAssets assets)
        {
            var picker = Host.Asset<AnimatorStateEnterExpressionPicker>("ExpressionPicker", p => p.Set("_unicorn", assets.UnicornStatus));
            var clearTriggers = Host.Asset<AnimatorStateClearTriggersOnExit>("ClearTriggersOnExit");
            // Every state starts with Length 1 and the given conditions and source states. Every
            // entry named Awake, of which there are four, also gets the expression picker and the
            // clear-triggers behaviour.
            RuntimeAnimatorController.State State(string name, string[] from, params (string, object)[] conditions)
            {
                var state = new RuntimeAnimatorController.State { Name = name, Length = 1f };
                state.Conditions.AddRange(conditions);
                if (from != null) state.From.AddRange(from);
                if (name == "Awake") state.Behaviours.AddRange(new StateMachineBehaviour[] { picker, clearTriggers });
                return state;
            }
            // Each call creates its own OnEnterExecute asset around the given action.
            StateMachineBehaviour Execute(UnityAction call) => Host.Asset<AnimatorStateOnEnterExecute>("OnEnterExecute", b => b.Set("_action", Calls(call)));
            string[] awake = { "Awake" };

            // FoodPicked is entered from Awake when foodPicked is set. It lasts 3 instead of 1,
            // leads on to Awake, and sets foodPicked back to false on exit.
            var foodPicked = State("FoodPicked", awake, ("foodPicked", true));
            foodPicked.Length = 3f;
            foodPicked.Next = "Awake";
            foodPicked.Behaviours.Add(Host.Asset<AnimatorStateSetBoolOnExit>("FoodDropped", b => b.Set("_name", "foodPicked").Set("_value", false)));
            // Eating comes only from FoodPicked, and needs a click while foodPicked is still true.
            // On entry it runs ConsumeItem.Execute, the same asset the carousel holds.
            var eating = State("Eating", new[] { "FoodPicked" }, ("foodPicked", true), ("click", true));
            eating.Next = "Awake";
            eating.Behaviours.Add(Execute(assets.ConsumeItem.Execute));
            // Scrubbing is reached only from Cleaning. On entry it runs Clean.Execute and raises
            // UnicornCleaned, which the listener sends to UpdateUnicornDirt.
            var scrubbing = State("Scrubbing", new[] { "Cleaning" }, ("spongePicked", true), ("mouseOver", true));
            scrubbing.Behaviours.Add(Execute(assets.Clean.Execute));
            scrubbing.Behaviours.Add(Host.Asset<AnimatorStateEnterGameEventTrigger>("Cleaned", b => b.Set("_event", assets.UnicornCleaned)));
            // Petting comes from Awake on mouseOver and runs Pat.Execute. The matching Awake entry
            // below leaves Petting once mouseOver clears.
            var petting = State("Petting", awake, ("mouseOver", true));
            petting.Behaviours.Add(Execute(assets.Pat.Execute));

            var controller = new RuntimeAnimatorController();
            // Asleep has two entries, one on sleep and one on wasSleeping. Cleaning also has two:
            // one from Awake on spongePicked, and one back from Scrubbing once the pointer leaves.
            // Dropping the sponge returns to Awake from either Cleaning or Scrubbing.
            controller.States.AddRange(new[]
            {
                State("Awake", null), State("Asleep", null, ("sleep", true)), State("Asleep", null, ("wasSleeping", true)), State("Awake", null, ("wakeUp", true)),
                foodPicked, eating,
                State("Cleaning", awake, ("spongePicked", true)), scrubbing, State("Cleaning", new[] { "Scrubbing" }, ("spongePicked", true), ("mouseOver", false)),
                State("Awake", new[] { "Cleaning", "Scrubbing" }, ("spongePicked", false)),
                petting, State("Awake", new[] { "Petting" }, ("mouseOver", false)),
            });
            return controller;
        }
    }
}
