/*
 * Buys food through the store screen of a booted Home scene and checks the rows, the coin label,
 * the inventory and the purchase dialog. OpenFoodCategory trims the 100 boot coins to the amount a
 * test needs and opens the first category, and the later presses rely on that screen. Coin packs
 * go through IAPPurchaseManager and Unity IAP, where ApproveNextPurchase marks the next pack as
 * paid. The last test reads the pooled ItemComponent rows after switching category.
 */
using System;
using System.Linq;
using Assets.Scripts.IAP;
using Assets.Scripts.Store;
using Assets.Scripts.Unicorn;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests.Home
{
    /// <summary>The food store and the coin packs on Home, and the rules they rest on.</summary>
    public class FoodStoreTests
    {
        /// <summary>
        /// Text of a labelled child of the store screen, found by a path such as Item(Clone)/Owned.
        /// </summary>
        private static string Row(string path) => Player.ScreenText.Find(path).GetComponent<Text>().text;

        /// <summary>Home with the store open on the first category (apple, carrot, cake).</summary>
        private static UnicornGameManager OpenFoodCategory(int coins)
        {
            var manager = Home.Start();
            // Takes away the difference to the target. A target of 10 takes 100 − 10 = 90, and a
            // target of 100 takes nothing.
            manager.Status.Coins.Take(manager.Status.Coins.Amount - coins);
            Assert.True(Scene.Press("Store"));
            Assert.True(Scene.Press("Category(Clone)"));
            return manager;
        }

        [Fact]
        public void With_enough_coins_a_row_buys_its_item_at_once()
        {
            var manager = OpenFoodCategory(100);
            Assert.Equal("apple", Player.ScreenText.Find("Item(Clone)/Picture").GetComponent<Image>().sprite.name);
            Assert.Equal("3", Row("Item(Clone)/Owned"));

            // Apple costs 5 and the player can afford it, so one press buys it with no dialog:
            // owned goes 3 to 4 and coins go 100 to 95.
            Assert.True(Scene.Press("Item(Clone)"));

            Assert.Equal("4", Row("Item(Clone)/Owned"));
            Assert.Equal("95", Home.Text("Coins"));
            Assert.Equal(4, manager.Inventory.Items.Single(i => i.Id == "apple").Quantity);
            Assert.Null(Host.Find("PurchaseDialog"));
        }

        [Fact]
        public void With_too_few_coins_the_dialog_shows_the_item_and_neither_cancel_nor_an_unpaid_pack_buys_it()
        {
            var manager = OpenFoodCategory(10);
            var cake = manager.Inventory.Items.Single(i => i.Id == "cake");

            // This row opens the dialog for cake, as the picture shows, and 10 coins are short of
            // its 15 price.
            Assert.True(Scene.Press("Item(Clone)''"));
            Assert.Equal("cake", Host.Find("ItemPicture").GetComponent<Image>().sprite.name);
            Assert.True(Scene.Press("Cancel"));
            Assert.Null(Host.Find("PurchaseDialog"));

            Assert.True(Scene.Press("Item(Clone)''"));
            // Without an approved payment the pack changes nothing: the dialog stays open, coins
            // stay at 10 and cake stays at 1.
            Assert.True(Scene.Press("BuyCoins1"));
            Assert.NotNull(Host.Find("PurchaseDialog"));
            Assert.Equal(10, manager.Status.Coins.Amount);
            Assert.Equal(1, cake.Quantity);
        }

        [Fact]
        public void A_paid_coin_pack_adds_its_coins_and_completes_the_pending_purchase()
        {
            var manager = OpenFoodCategory(10);
            Assert.True(Scene.Press("Item(Clone)''"));

            // This time the pack is paid. Its 100 coins arrive, the pending cake is bought for 15
            // and the dialog closes: 10 + 100 − 15 = 95.
            StandInStore.ApproveNextPurchase();
            Assert.True(Scene.Press("BuyCoins1"));

            Assert.Null(Host.Find("PurchaseDialog"));
            Assert.Equal(2, manager.Inventory.Items.Single(i => i.Id == "cake").Quantity);
            Assert.Equal(10 + 100 - 15, manager.Status.Coins.Amount);
            Assert.Equal("95", Home.Text("Coins"));
        }

        [Fact]
        public void A_purchase_of_a_product_the_game_does_not_sell_throws()
        {
            Home.Start();
            var iap = Host.LiveComponents().OfType<IAPPurchaseManager>().Single();
            // Registers a product id that matches no pack of the game, so the purchase below
            // reaches the manager with an unknown id. Its error message names that id.
            UnityPurchasing.Initialize(iap, ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()).AddProduct("ghost", ProductType.Consumable));

            StandInStore.ApproveNextPurchase();
            var error = Assert.Throws<Exception>(() => iap.BuyProductID("ghost"));
            Assert.Contains("ghost", error.Message);
        }

        [Fact]
        public void Rows_are_pooled_to_the_largest_category_and_a_smaller_one_hides_the_rest()
        {
            OpenFoodCategory(100);
            // The first category has three items, so three rows exist.
            Assert.Equal(3, Host.LiveComponents().OfType<ItemComponent>().Count());

            Assert.True(Scene.Press("BackToCategories"));
            // The second category starts with juice and has two items. Its second row stays, and
            // the third is hidden and not found.
            Assert.True(Scene.Press("Category(Clone)'"));

            Assert.Equal("juice", Player.ScreenText.Find("Item(Clone)/Picture").GetComponent<Image>().sprite.name);
            Assert.NotNull(Player.ScreenText.Find("Item(Clone)'"));
            Assert.Null(Player.ScreenText.Find("Item(Clone)''"));
        }
    }
}
