using System;
using System.Linq;
using Assets.Scripts.Unicorn;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests.Helpers
{
    /// <summary>The UI helpers and the database build.</summary>
    public class UiAndDataHelperTests
    {
        [Fact]
        public void The_gift_button_pulses_up_then_down_and_stops_at_its_size_under_the_pointer()
        {
            Home.Home.Start();
            var button = Host.Find("GiftButton").transform;
            Host.Frame(Host.FrameTime);
            var before = button.localScale.x;
            Host.Frame(Host.FrameTime);
            var growing = button.localScale.x > before;
            Host.Wait(0.3f);
            before = button.localScale.x;
            Host.Frame(Host.FrameTime);
            // The pulse is expected to have turned after 0.3 s: shrinking now if it grew at the
            // start, growing if it shrank.
            Assert.Equal(growing, button.localScale.x < before);

            Input.SetMouse(Camera.main.WorldToScreenPoint(button.position));
            Host.Wait(0.5f);
            // With the pointer over the button the pulse stops at scale 1; once the pointer moves
            // away, the pulse starts again.
            Assert.Equal(1, button.localScale.x);
            Input.SetMouse(Camera.main.WorldToScreenPoint(new Vector2(0, -2)));
            Host.Wait(0.2f);
            Assert.NotEqual(1, button.localScale.x);
        }

        [Fact]
        public void The_drag_threshold_grows_with_the_screen_density()
        {
            try
            {
                Screen.dpi = 320;
                Scene.Start("ColourStars");
                Assert.Equal(26, EventSystem.current.pixelDragThreshold);
            }
            finally
            {
                Screen.dpi = 160;
            }
        }

        [Fact]
        public void The_database_gathers_the_resources_and_refuses_a_repeated_id()
        {
            Host.Reset();
            var assets = new Player.GameAssets();
            Assert.Equal(Host.Resources.OfType<Consumable>(), assets.Database.Items);
            Assert.Equal(11, assets.Database.Apparels.Length);

            Host.Resources.Add(Host.Asset<Consumable>("second apple", c => c.Set("_id", "apple")));
            // A second consumable reusing the id apple makes the rebuild throw an error that names
            // it.
            var error = Assert.Throws<Exception>(() => assets.Database.RebuildDatabase());
            Assert.Contains("apple", error.Message);
        }
    }
}
