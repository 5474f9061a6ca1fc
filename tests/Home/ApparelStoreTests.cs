/*
 * Drives the wardrobe on Home by pressing named UI objects, then checks the meshes worn, their
 * colours, the coins and the save. OpenCategory presses the bed tab, the wardrobe and a category
 * button; repeated clones are told apart by one added apostrophe each, so the index picks the
 * category, and the same suffix picks among Apparel and Swatch clones. Pink is the colour the
 * tests expect from the third swatch and from a palette reset.
 */
using System;
using System.Linq;
using Anima2D;
using Assets.Scripts.Unicorn.Apparel;
using Assets.Scripts.Unicorn.Apparel.Equipment;
using UnityEngine;
using Xunit;

namespace Tests.Home
{
    /// <summary>The apparel store on Home, the choice kept in the save, and the apparel rules.</summary>
    public class ApparelStoreTests
    {
        private static Color MeshColor(string name) => Host.Find(name).GetComponent<SpriteMeshInstance>().color;

        private static readonly Color Pink = new Color(1f, 0.6f, 0.8f);

        /// <summary>Opens the wardrobe on a category: 0 body, 3 horns, 6 wings.</summary>
        private static void OpenCategory(int index)
        {
            Assert.True(Scene.Press("BedTab"));
            Assert.True(Scene.Press("Wardrobe"));
            Assert.True(Scene.Press("ApparelCategory(Clone)" + new string('\'', index)));
        }

        [Fact]
        public void A_previewed_apparel_is_bought_when_the_coins_are_enough_and_recoloured_from_its_palette()
        {
            var manager = Home.Start();
            OpenCategory(6);
            Assert.True(Scene.Press("Apparel(Clone)"));
            Assert.NotNull(Host.Find("FeatherWingsMain"));
            Assert.True(Scene.Press("Buy"));
            Assert.NotNull(Host.Find("PurchaseDialog"));
            Assert.True(Scene.Press("Cancel"));

            Assert.True(Scene.Press("BackToWardrobe"));
            Assert.True(Scene.Press("ApparelCategory(Clone)'''"));
            Assert.Equal("horn-basic", Player.ScreenText.Find("Apparel(Clone)").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Assert.True(Scene.Press("Apparel(Clone)'"));
            Host.Wait(0.1f);
            // Previewing puts the new horn in its slot in place of the old one, not beside it.
            Assert.Single(Host.Find("HornSlot").transform.Cast<Transform>());
            Assert.Equal("80", Home.Text("Price"));
            Assert.True(Scene.Press("Buy"));
            // 20 left after a price of 80 means the test starts with 100 coins.
            Assert.Equal(20, manager.Status.Coins.Amount);
            Assert.Null(Host.Find("Buy"));
            Assert.Equal("horn-spiral", manager.Equipment.Horn.Apparel.Id);

            Assert.True(Scene.Press("PaletteButton"));
            // The palette takes the place of the apparel list, so no apparel buttons remain.
            Assert.Null(Host.Find("Apparel(Clone)"));
            Assert.True(Scene.Press("Swatch(Clone)''"));
            Assert.Equal(Pink, MeshColor("SpiralHornMain"));
            Assert.Equal("color-pink", manager.Equipment.Horn.PrimaryColor.Id);
            // The wings previewed and then cancelled at the purchase dialog are not equipped.
            Assert.Null(manager.Equipment.Wings.Apparel);
        }

        [Fact]
        public void The_bought_choice_and_its_colour_come_back_after_quitting_and_a_preview_does_not()
        {
            // Both starts share this folder, so the second one loads what the first one saved on
            // Quit.
            var data = Home.NewDataFolder();
            Home.Start(data);
            OpenCategory(3);
            Scene.Press("Apparel(Clone)'");
            Scene.Press("Buy");
            Scene.Press("PaletteButton");
            Scene.Press("Swatch(Clone)''");
            Scene.Press("BackToWardrobe");
            Scene.Press("ApparelCategory(Clone)");
            // This preview in the body category turns the body pink; it is not bought, so after
            // the restart the body is white again.
            Scene.Press("Apparel(Clone)'");
            Assert.Equal(Pink, MeshColor("Body"));
            Assert.True(Scene.Press("Quit"));

            var manager = Home.Start(data);
            Assert.True(manager.UnicornDatabase.Apparels.Single(a => a.Id == "horn-spiral").IsPurchased);
            Assert.Equal(Pink, MeshColor("SpiralHornMain"));
            // The bought spiral horn took the basic horn's place, and that choice came back too.
            Assert.Null(Host.Find("HornMain"));
            Assert.Equal(Color.white, MeshColor("Body"));
        }

        [Fact]
        public void A_single_colour_apparel_refuses_colours_and_an_owned_apparel_cannot_be_bought_again()
        {
            var manager = Home.Start();
            var body = manager.UnicornDatabase.Apparels.Single(a => a.Id == "body-pink");
            var colour = manager.UnicornDatabase.ApparelColors[0];
            // body-pink takes no colours: changing either colour throws, whether given the
            // manager's equipment or the unicorn's own component.
            Assert.Throws<Exception>(() => body.ChangePrimaryColor(manager.Equipment, colour));
            Assert.Throws<Exception>(() => body.ChangeSecondaryColor(Host.Find("Unicorn").GetComponent<UnicornEquipment>(), colour));

            // horn-basic is already owned, so buying it again throws.
            Assert.Throws<Exception>(() => manager.UnicornDatabase.Apparels.Single(a => a.Id == "horn-basic").Purchase());
        }

        [Fact]
        public void Equipping_replaces_the_slot_instance_and_resets_each_colour_to_its_palette_first()
        {
            var manager = Home.Start();
            var equipment = Host.Find("Unicorn").GetComponent<UnicornEquipment>();
            var hair = (ColoredApparel)manager.UnicornDatabase.Apparels.Single(a => a.Id == "hair-long");

            hair.Equip(equipment);
            hair.ChangePrimaryColor(equipment, manager.UnicornDatabase.ApparelColors.Single(c => c.Id == "color-blue"));
            hair.ChangeSecondaryColor(equipment, manager.UnicornDatabase.ApparelColors.Single(c => c.Id == "color-purple"));
            // Equipping again while it is worn makes a new instance with both colours back to the
            // palette's pink, dropping blue and purple.
            hair.Equip(equipment);
            Host.Wait(0.1f);

            Assert.Single(Host.Find("HairSlot").transform.Cast<Transform>());
            Assert.Equal(Pink, MeshColor("LongHairMain"));
            Assert.Equal(Pink, MeshColor("LongHairDetail"));
            // The slot's EquippedApparel is the new clone's component, not the first one's.
            Assert.Same(equipment.Hair.EquippedApparel, Host.Find("LongHair(Clone)").GetComponent<EquippedApparel>());
        }
    }
}
