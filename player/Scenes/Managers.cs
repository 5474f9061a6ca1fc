using System.Collections.Generic;
using Assets.Scripts.Common;
using Assets.Scripts.Common.Advertising;
using Assets.Scripts.Common.Purchases;
using Assets.Scripts.IAP;
using Assets.Scripts.Unicorn;
using Assets.Scripts.Utils.Overlay;
using UnityEngine;
using static Player.Build;

namespace Player.Scenes
{
    /// <summary>
    /// The managers that live across scenes, built once before the first scene as a boot scene
    /// would: the UnicornGameManager (save and status), billing and ads, the purchase dialog, the
    /// energy check with its dialog, and the scene router with its transition: the overlay
    /// canvases. Their dialogs are laid out in screen pixels like Home's canvas.
    /// </summary>
    public static class Managers
    {
        public static void Build(GameAssets assets)
        {
            Obj("Managers").Add<UnicornGameManager>(m => m
                .Set("_unicornStatus", assets.UnicornStatus)
                .Set("_unicornEquipment", assets.UnicornApparel)
                .Set("_inventory", assets.Inventory)
                .Set("_unicornDatabase", assets.Database)
                .Set("_languageOptions", assets.LanguageOptions)
                .Set("_dataModelPersister", new DataModelPersister().Set("_model", GameAssets.StartingModel())))
                .gameObject.Add<IAPPurchaseManager>(m => m.Set("_products", new List<IAPProduct> { assets.Coins1, assets.Coins2 }))
                .gameObject.Add<AdManager>(a => a.Set("_testMode", true).Set("_gameId", "stand-in-app"));
            PurchaseDialog(assets);
            EnergyChecker(assets);
            SceneRouter();
        }

        private static Transform Dialog(string root, string name, string sprite, int sortingOrder)
        {
            var go = Obj(root);
            go.Add<Canvas>(c => c.sortingOrder = sortingOrder);
            go.Add<OverlayCanvas>();
            go.transform.localScale = new Vector3(1f / 128, 1f / 128, 1);
            var dialog = UI(name, go.transform, 0, 0, 600, 700);
            Image(dialog, sprite);
            return dialog.transform;
        }

        /// <summary>
        /// The PurchaseManager: its first child is the dialog that opens when the coins are too
        /// few, with the item's picture and the two coin packs.
        /// </summary>
        private static void PurchaseDialog(GameAssets assets)
        {
            var dialog = Dialog("PurchaseManager", "PurchaseDialog", "purchase-dialog", 10);
            var manager = dialog.parent.gameObject.Add<PurchaseManager>(m => m
                .Set("_unicorn", assets.UnicornStatus)
                .Set("_image", Image(UI("ItemPicture", dialog, 0, 180, 200, 200), null, false))
                .Set("_coins1", assets.Coins1)
                .Set("_coins2", assets.Coins2));
            LabelButton(assets, "BuyCoins1", dialog, -150, -60, "100 coins", manager.BuyCoins1);
            LabelButton(assets, "BuyCoins2", dialog, 150, -60, "500 coins", manager.BuyCoins2);
            LabelButton(assets, "Cancel", dialog, 0, -250, "Cancel", manager.Cancel);
        }

        /// <summary>The energy check: its first child is the too-tired dialog offering the potion.</summary>
        private static void EnergyChecker(GameAssets assets)
        {
            var dialog = Dialog("EnergyChecker", "EnergyDialog", "energy-dialog", 5);
            Text(UI("Tired", dialog, 0, 250, 560, 80), "Your unicorn is too tired to play.");
            Image(UI("EnergyPotion", dialog, 0, 100, 150, 150), "energy-potion", false);
            var checker = dialog.parent.gameObject.Add<UnicornEnergyChecker>(c => c
                .Set("_unicornStatus", assets.UnicornStatus)
                .Set("_energyPotion", assets.Item("energy-potion"))
                .Set("_priceText", Text(UI("EnergyPrice", dialog, 0, -20, 200, 60), ""))
                .Set("_home", assets.GoHome));
            LabelButton(assets, "BuyEnergy", dialog, 0, -130, "Buy", checker.BuyEnergy);
            LabelButton(assets, "GoHome", dialog, 0, -250, "Home", checker.GoToHome);
        }

        /// <summary>
        /// The scene router's Canvas and Animator: idle, the leave transition until the next scene
        /// loads, then the enter transition back to idle.
        /// </summary>
        private static void SceneRouter()
        {
            var controller = new RuntimeAnimatorController();
            RuntimeAnimatorController.State State(string name, string trigger, string next)
            {
                var state = new RuntimeAnimatorController.State { Name = name, Length = 0.5f, Next = next };
                if (trigger != null) state.Conditions.Add((trigger, true));
                return state;
            }
            controller.States.AddRange(new[]
            {
                State("Idle", null, null), State("Leave", "SceneTransitionLeave", null), State("Enter", "SceneTransitionEnter", "Idle"),
            });
            var router = Obj("SceneRouter");
            router.Add<OverlayCanvas>();
            router.Add<Animator>(a => a.runtimeAnimatorController = controller);
            router.Add<SceneRouter>();
        }
    }
}
