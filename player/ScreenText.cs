/*
 * Renders the active scene as text lines. Paths walks every root's active subtree and gives each
 * object a path of names, with primes added for repeats; Lines and Find both search those paths.
 * Describe begins each line with the object's world position and adds a part for each component
 * that shows something, joining the parts with two spaces. Lines keeps only objects inside the
 * main camera's view that show more than a position.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Anima2D;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The stand-in for drawing: every active object as a line with its position and what it shows
    /// (texts, slider values, sprites, colours, sounds, particles, animator state).
    /// </summary>
    public static class ScreenText
    {
        /// <summary>
        /// Rounds to at most two decimals with '.' and no trailing zeros, so 2.004 gives "2". A
        /// small negative such as -0.003 formats as "-0", which is turned into "0".
        /// </summary>
        private static string F(float f)
        {
            var text = f.ToString("0.##", CultureInfo.InvariantCulture);
            return text == "-0" ? "0" : text;
        }

        /// <summary>
        /// Keys compare by exact Color equality, so only these exact values get a name; any other
        /// colour falls back to ToString in Name.
        /// </summary>
        private static readonly Dictionary<Color, string> ColorNames = new Dictionary<Color, string>
        {
            [Color.red] = "red", [Color.green] = "green", [Color.blue] = "blue", [Color.yellow] = "yellow",
            [Color.black] = "black", [Color.clear] = "clear", [Color.white] = "white",
        };

        private static string Name(Color c) => ColorNames.TryGetValue(c, out var name) ? name : c.ToString();

        /// <summary>Lines keyed by object path, for the whole screen or the named object's subtree.</summary>
        public static Dictionary<string, string> Lines(string name = null)
        {
            var lines = new Dictionary<string, string>();
            foreach (var (path, go) in Paths())
            {
                // A path matches if any one of its segments equals name, or if it ends in "/" plus
                // name, which lets name span segments such as Row(Clone)/Buy.
                if (name != null && !path.Split('/').Contains(name) && !path.EndsWith("/" + name)) continue;
                var description = Describe(go);
                // A description with no double space holds only the position and is dropped.
                if (description.Contains("  ") && OnScreen(Position(go))) lines[path] = description;
            }
            // The ad count is added only when the whole screen is asked for.
            if (name == null && GoogleMobileAds.Api.MobileAds.InterstitialsShown > 0) lines["Ads"] = $"interstitials shown {GoogleMobileAds.Api.MobileAds.InterstitialsShown}";
            return lines;
        }

        /// <summary>
        /// The active object at a path as the screen shows it, or its last names (`Row(Clone)'/Buy`);
        /// a later object of the same path is marked with a prime.
        /// </summary>
        public static GameObject Find(string name) =>
            Paths().FirstOrDefault(p => p.path == name || p.path.EndsWith("/" + name)).go;

        private static List<(string path, GameObject go)> Paths()
        {
            var paths = new List<(string, GameObject)>();
            var seen = new HashSet<string>();
            foreach (var root in Host.Roots().ToList()) Collect(root.transform, "", paths, seen);
            return paths;
        }

        private static void Collect(Transform t, string prefix, List<(string, GameObject)> paths, HashSet<string> seen)
        {
            var go = t.gameObject;
            // An inactive object is skipped with its whole subtree, since activeInHierarchy is
            // false for every descendant too.
            if (!go.activeInHierarchy) return;
            // A repeated path gets primes until it is unique: the second X becomes X' and the
            // third X''. Children then build on the primed path, as in X'/Child.
            var path = prefix + go.name;
            while (!seen.Add(path)) path += "'";
            paths.Add((path, go));
            foreach (Transform child in t) Collect(child, path + "/", paths, seen);
        }

        /// <summary>Inside the main camera's view; without a camera everything counts.</summary>
        private static bool OnScreen(Vector3 position)
        {
            var camera = Camera.main;
            if (!camera) return true;
            // The viewport corners (0,0) and (1,1) give the visible world rectangle. A 0.01 margin
            // keeps objects that sit exactly on an edge, and only x and y are checked.
            var min = camera.ViewportToWorldPoint(Vector3.zero);
            var max = camera.ViewportToWorldPoint(Vector3.one);
            return position.x >= min.x - 0.01f && position.x <= max.x + 0.01f && position.y >= min.y - 0.01f && position.y <= max.y + 0.01f;
        }

        /// <summary>The world position; under a screen-space overlay canvas a position is in screen pixels.</summary>
        private static Vector3 Position(GameObject go)
        {
            Canvas canvas = null;
            // Stops at the nearest Canvas among the object and its parents; canvases further out
            // are not looked at.
            for (var t = go.transform; t != null && !canvas; t = t.parent) canvas = t.GetComponent<Canvas>();
            // Only an overlay canvas with a main camera converts pixels to world units; other
            // positions are used as they are.
            return canvas && canvas.renderMode == RenderMode.ScreenSpaceOverlay && Camera.main ? Camera.main.ScreenToWorldPoint(go.transform.position) : go.transform.position;
        }

        public static string Describe(GameObject go)
        {
            var p = Position(go);
            var parts = new List<string> { $"@({F(p.x)}, {F(p.y)})" };
            var rotation = go.transform.localRotation.eulerAngles;
            // Euler angles come back between 0 and 360, so a y of 180 reads as flipped and any
            // nonzero z as a turn.
            if (rotation.y == 180) parts.Add("flipped");
            if (rotation.z != 0) parts.Add($"turned {F(rotation.z)}");
            var scale = go.transform.localScale.x;
            // Only the x scale is reported, and only on objects with a Graphic or Renderer.
            if (scale != 1 && (go.GetComponent<Graphic>() || go.GetComponent<Renderer>())) parts.Add($"scale {F(scale)}");
            // Components are visited in the object's order, and types not handled in the switch
            // add nothing.
            foreach (var c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    case Text text:
                        parts.Add($"text \"{text.text}\"");
                        break;
                    case TMP_Text tmp:
                        parts.Add($"text \"{tmp.text}\"");
                        break;
                    case Slider slider:
                        parts.Add($"slider {F(slider.value)}");
                        break;
                    case Image image:
                        if (image.sprite) parts.Add($"sprite {image.sprite.name}");
                        if (image.color != Color.white) parts.Add($"color {Name(image.color)}");
                        break;
                    case SpriteRenderer sr:
                        if (sr.sprite) parts.Add($"sprite {sr.sprite.name}");
                        // Offset, size and colour appear only when they differ from zero, 1x1 and
                        // white.
                        if (sr.material.mainTextureOffset != Vector2.zero) parts.Add($"texture offset ({F(sr.material.mainTextureOffset.x)}, {F(sr.material.mainTextureOffset.y)})");
                        if (sr.size != Vector2.one) parts.Add($"size {F(sr.size.x)}x{F(sr.size.y)}");
                        if (sr.color != Color.white) parts.Add($"color {Name(sr.color)}");
                        break;
                    case SpriteMeshInstance mesh:
                        parts.Add($"mesh color {Name(mesh.color)}");
                        break;
                    case Button _:
                        parts.Add("[button]");
                        break;
                    case ParticleSystem ps:
                        if (ps.Plays > 0 || ps.Emitted > 0) parts.Add($"particles played {ps.Plays} emitted {ps.Emitted}");
                        break;
                    case Animator animator:
                        // Lists the current state, then every non-trigger parameter (bools
                        // lowercased, ints as they are, floats through F), then the last trigger
                        // fired, for example "animator state Idle open=true last trigger Show".
                        var state = animator.CurrentState == null ? new string[0] : new[] { "state " + animator.CurrentState };
                        var values = animator.parameters.Where(a => a.type != AnimatorControllerParameterType.Trigger)
                            .Select(a => a.name + "=" + (a.type == AnimatorControllerParameterType.Bool ? animator.GetBool(a.name).ToString().ToLowerInvariant()
                                : a.type == AnimatorControllerParameterType.Int ? animator.GetInteger(a.name).ToString() : F(animator.GetFloat(a.name))));
                        var last = animator.Triggered.Count > 0 ? new[] { "last trigger " + animator.Triggered.Last() } : new string[0];
                        parts.Add(string.Join(" ", new[] { "animator" }.Concat(state).Concat(values).Concat(last)));
                        break;
                    case AudioSource audio:
                        if (audio.Played.Count > 0) parts.Add($"played {audio.Played.Count}, last {audio.Played.Last()}");
                        break;
                    case Camera _:
                        parts.Add("camera");
                        break;
                    case MeshRenderer mesh:
                        // A TextMeshPro object draws through a MeshRenderer, so it is described by
                        // its sorting layer and order.
                        parts.Add($"sorting {mesh.sortingLayerName} {mesh.sortingOrder}");
                        break;
                    case UnityEngine.EventSystems.EventSystem events:
                        parts.Add($"drag threshold {events.pixelDragThreshold}");
                        break;
                    case Assets.Scripts.Utils.Overlay.OverlayCanvas _:
                        parts.Add("[overlay]");
                        break;
                    case Ik2D ik:
                        if (ik.Solved) parts.Add("ik solved");
                        break;
                    case Bone2D _:
                        parts.Add("bone");
                        break;
                    case Control _:
                        parts.Add("control");
                        break;
                }
            }
            // Two spaces separate the parts, and Lines relies on this to tell a bare position from
            // a fuller description.
            return string.Join("  ", parts);
        }
    }
}
