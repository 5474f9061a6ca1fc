/*
 * Runs the game without a screen: it parses option-value pairs from the command line, starts the
 * game, then turns each input line into a Host call and prints the screen text that changed.
 * Screen text comes from ScreenText.Lines as a name-to-text map. A snapshot taken before each
 * command is compared with one taken after, so only new, changed or hidden entries are printed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The start: plays Unity's part for the game. It reads one command a line from standard input
    /// and prints what each changed on the screen (see README for the commands).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = Game.FirstScene, data = null;
            var language = SystemLanguage.English;
            int? seed = null;
            // Options come in name-value pairs, and the loop stops when no value follows, so a
            // trailing option without a value is ignored; a repeated option overrides the earlier
            // one.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--scene": scene = args[i + 1]; break;
                    case "--data": data = args[i + 1]; break;
                    // The language name is matched without regard to case, so spanish and Spanish
                    // both give SystemLanguage.Spanish.
                    case "--language": language = Enum.Parse<SystemLanguage>(args[i + 1], true); break;
                    case "--seed": seed = int.Parse(args[i + 1]); break;
                    default:
                        Console.Error.WriteLine($"unknown option {args[i]}; use --scene NAME, --data DIR, --language NAME, --seed N");
                        // Exit code 2 marks a bad option, and the game is never started.
                        return 2;
                }
            }

            Host.Log = Console.Out;
            Game.Start(scene, data, language, seed);
            Console.WriteLine($"scene {Host.ActiveSceneName}");
            Print(ScreenText.Lines());

            string line;
            // Input is read until a quit has been requested or standard input ends.
            while (!Host.HasQuit && (line = Console.ReadLine()) != null)
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // Blank lines and lines starting with # are skipped without being echoed.
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                Console.WriteLine("> " + line.Trim());
                if (words[0] == "show")
                {
                    // show prints the whole screen, or only what the optional name selects, and
                    // runs no frame.
                    Print(ScreenText.Lines(words.Length > 1 ? words[1] : null));
                    continue;
                }
                var before = ScreenText.Lines();
                var sceneBefore = Host.ActiveSceneName;
                try
                {
                    // Run returns false for an unknown command. A missing argument such as click
                    // 3, or an unparsable number such as wait x, reaches the catch instead, and
                    // both cases print the usage.
                    if (!Run(words)) Console.WriteLine("? " + Usage);
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
                {
                    Console.WriteLine("? " + Usage);
                }
                if (Host.ActiveSceneName != sceneBefore) Console.WriteLine($"scene {Host.ActiveSceneName}");
                PrintChanges(before, ScreenText.Lines());
            }
            return 0;
        }

        private const string Usage = "wait S | click X Y | touch X Y | swipe X1 Y1 X2 Y2 | key K | axis V | press NAME | drag NAME X Y | scene NAME | pause | resume | quit | show [NAME]";

        /// <summary>
        /// The invariant culture makes 0.5 parse the same way whatever the machine's locale.
        /// </summary>
        private static float N(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        private static bool Run(string[] w)
        {
            switch (w[0])
            {
                case "wait":
                    Host.Wait(N(w[1]));
                    return true;
                case "click":
                case "touch":
                    Host.Click(new Vector2(N(w[1]), N(w[2])), w[0] == "touch");
                    Host.Frame(Host.FrameTime);
                    return true;
                case "swipe":
                    Host.Swipe(new Vector2(N(w[1]), N(w[2])), new Vector2(N(w[3]), N(w[4])));
                    return true;
                case "key":
                    // A single digit maps to the top-row key, so 7 gives KeyCode.Alpha7; any other
                    // word is parsed as a KeyCode name, ignoring case.
                    Input.ReleaseKey(w[1].Length == 1 && char.IsDigit(w[1][0]) ? KeyCode.Alpha0 + (w[1][0] - '0') : Enum.Parse<KeyCode>(w[1], true));
                    Host.Frame(Host.FrameTime);
                    return true;
                case "axis":
                    Input.SetAxis(N(w[1]));
                    Host.Frame(Host.FrameTime);
                    return true;
                case "press":
                    if (!Host.Press(ScreenText.Find(w[1]))) Console.WriteLine($"no active button named {w[1]}");
                    Host.Frame(Host.FrameTime);
                    return true;
                case "drag":
                    var target = ScreenText.Find(w[1]);
                    if (target == null) Console.WriteLine($"no active object named {w[1]}");
                    else Host.Drag(target, new Vector2(N(w[2]), N(w[3])));
                    return true;
                case "scene":
                    UnityEngine.SceneManagement.SceneManager.LoadScene(w[1]);
                    Host.Frame(Host.FrameTime);
                    return true;
                case "pause":
                case "resume":
                    Host.Pause(w[0] == "pause");
                    return true;
                case "quit":
                    Application.Quit();
                    return true;
            }
            return false;
        }

        private static void Print(Dictionary<string, string> lines)
        {
            foreach (var pair in lines) Console.WriteLine($"  {pair.Key}  {pair.Value}");
        }

        private static void PrintChanges(Dictionary<string, string> before, Dictionary<string, string> after)
        {
            // An entry is printed when it is new or its text changed; for example, Score 0 before
            // and Score 3 after prints Score 3.
            foreach (var pair in after.Where(p => !before.TryGetValue(p.Key, out var old) || old != p.Value))
            {
                Console.WriteLine($"  {pair.Key}  {pair.Value}");
            }
            // Entries that existed before the command but are missing after it are printed as
            // hidden.
            foreach (var gone in before.Keys.Where(k => !after.ContainsKey(k)))
            {
                Console.WriteLine($"  {gone}  (hidden)");
            }
        }
    }
}
