/*
 * Plays whole Home jobs in a booted scene: first boot, saving and reloading from a data folder,
 * scene reloads, the status display, the lamp, room moves, labels and button sounds. Tests that
 * save use Home.NewDataFolder and start again on the same folder to read their own save back.
 * Status changes are made directly on manager.Status and read back from UI objects found by name.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Unicorn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Home
{
    /// <summary>The Home jobs played through the player's scene.</summary>
    public class HomeSceneTests
    {
        [Fact]
        public void A_new_player_boots_saves_encrypted_on_quit_and_comes_back_from_the_save()
        {
            var data = Home.NewDataFolder();
            var manager = Home.Start(data);
            // A new player's inventory holds the database's items, with three apples to start.
            Assert.Equal(manager.UnicornDatabase.Items, manager.Inventory.Items);
            Assert.Equal(3, manager.UnicornDatabase.Items.Single(i => i.Id == "apple").Quantity);
            manager.Status.Coins.Add(7);

            // Quit saves the data. The word coins never appears in the file's text, and a restart
            // on the same folder reads 100 + 7 = 107 back.
            Assert.True(Host.Press("Quit"));

            var file = Path.Combine(data, "PlayerData.dat");
            Assert.True(Host.HasQuit);
            Assert.DoesNotContain("coins", File.ReadAllText(file));
            manager = Home.Start(data);
            Assert.Equal(107, manager.Status.Coins.Amount);
            Assert.Equal("107", Home.Text("Coins"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void Leaving_the_scene_saves_and_the_second_manager_destroys_itself()
        {
            var data = Home.NewDataFolder();
            var first = Home.Start(data);

            // Reloads Home while a second manager is added. The first manager survives as
            // Home.Manager, the copy is destroyed (a destroyed Unity object compares false), and
            // leaving the scene wrote the save.
            UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
            var copy = new GameObject("Copy").AddComponent<UnicornGameManager>();
            Host.Wait(0.1f);

            Assert.True(File.Exists(Path.Combine(data, "PlayerData.dat")));
            Assert.False(copy);
            Assert.Same(first, Home.Manager);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void The_bars_coins_and_mouth_show_the_status_and_follow_its_changes()
        {
            var status = Home.Start().Status;
            // The food bar reads Food / 100: 80 at boot gives 0.8, and the −50 below gives 0.3
            // with a neutral mouth.
            Assert.Equal(0.8f, Host.Find("FoodBar").GetComponent<Slider>().value, 2);
            Assert.Equal("100", Home.Text("Coins"));
            Assert.Equal("mouth-smile", Host.Find("Mouth").GetComponent<SpriteRenderer>().sprite.name);

            status.Stats.AddDifferential(new PrimaryStatsDifferential(-50, -40, 0));
            // The coin label follows a change made directly on the status, with no frame in
            // between: 100 + 5 = 105.
            status.Coins.Add(5);

            Assert.Equal(0.3f, Host.Find("FoodBar").GetComponent<Slider>().value, 2);
            Assert.Equal("105", Home.Text("Coins"));
            Assert.Equal("mouth-neutral", Host.Find("Mouth").GetComponent<SpriteRenderer>().sprite.name);
        }

        [Fact]
        public void The_lamp_puts_the_unicorn_to_sleep_and_wakes_it_and_a_long_sleep_refills_energy()
        {
            var status = Home.Start().Status;

            Assert.True(Host.Press("Lamp"));
            Host.Wait(0.1f);
            Assert.True(status.IsAsleep);
            Assert.Equal("Asleep", Home.Unicorn.CurrentState);
            var triggers = Home.Unicorn.Triggered.Count;
            // Moving the fall-asleep time 61 s back makes this a long sleep. Ten seconds later no
            // trigger has fired and energy is full.
            status.TimeWhenFellAsleep -= 61 * TimeSpan.TicksPerSecond;
            Host.Wait(10);
            Assert.Equal(triggers, Home.Unicorn.Triggered.Count);
            Assert.Equal(100, status.Stats.Energy.Value);

            // A second press wakes the unicorn.
            Assert.True(Host.Press("Lamp"));
            Host.Wait(0.1f);
            Assert.False(status.IsAsleep);
            Assert.Equal("Awake", Home.Unicorn.CurrentState);
        }

        [Fact]
        public void Forward_and_back_walk_the_rooms_with_wrap_around_and_a_sleeper_starts_in_the_bedroom()
        {
            var data = Home.NewDataFolder();
            Home.Start(data);
            var content = (RectTransform)Host.Find("RoomsContent").transform;
            var moves = 0;
            // Counts RoomMoveEnd raises during the moves.
            var listener = new Assets.Scripts.Utils.Events.OneTimeGameEventListener(Player.Game.Assets.RoomMoveEnd, () => moves++);

            // Back from the room at 0 wraps to −3 × RoomWidth and raises RoomMoveEnd once, and
            // Forward wraps back to 0.
            Host.Press("Back");
            Host.Wait(1.5f);
            Assert.Equal(-3 * Player.Scenes.HomeScene.RoomWidth, content.anchoredPosition.x, 1);
            Assert.Equal(1, moves);
            Host.Press("Forward");
            Host.Wait(1.5f);
            Assert.Equal(0, content.anchoredPosition.x, 1);

            // Sleeping, then pausing, then restarting on the same folder starts the view at −2 ×
            // RoomWidth, the sleeper's room.
            Home.Manager.Status.Sleep();
            Host.Pause(true);
            Home.Start(data);
            content = (RectTransform)Host.Find("RoomsContent").transform;
            Assert.Equal(-2 * Player.Scenes.HomeScene.RoomWidth, content.anchoredPosition.x, 1);
        }

        [Theory]
        [InlineData(SystemLanguage.Spanish, "Cocina", "Salir")]
        [InlineData(SystemLanguage.French, "Kitchen", "Quit")]
        public void Labels_are_drawn_in_the_device_language_or_English(SystemLanguage language, string kitchen, string quit)
        {
            Home.Start(language: language);
            Assert.Equal(kitchen, Home.Text("Title"));
            Assert.Equal(quit, Home.Text("Label"));
        }

        [Fact]
        public void A_label_hidden_while_the_language_changes_shows_the_new_one_when_shown_again()
        {
            var manager = Home.Start();
            var title = Host.Find("Title");
            // The language changes while Title is inactive, and on reactivation the label shows
            // the Spanish text.
            title.SetActive(false);
            manager.LanguageOptions.ChangeLanguage(Player.Game.Assets.Spanish);
            title.SetActive(true);
            Assert.Equal("Cocina", title.GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void A_button_sound_plays_once_per_cooldown()
        {
            Home.Start();
            var sound = Host.Find("Sound").GetComponent<AudioSource>();

            // Two presses inside the cooldown play one click. After 0.6 s the next press plays a
            // second one.
            Host.Press("FoodTab");
            Host.Press("BathTab");
            Assert.Single(sound.Played);
            Host.Wait(0.6f);
            Host.Press("BedTab");
            Assert.Equal(new[] { "click", "click" }, sound.Played);
        }
    }
}
