// The start: does the host's part that the Unity player does on a phone. It sets up the device
// (prefs file, language, random seed) and the stand-in services, builds the game's scene, then runs
// frames on typed commands, one a line: tap, click NAME, key NAME, scroll NAME DX, wait SECONDS,
// pause, resume, screen, quit.
using System;
using System.Globalization;
using System.Text;
using DraraLix.Core;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = "slippy.prefs";
            int seed = 1;
            SystemLanguage language = SystemLanguage.English;
            // Arguments are read in pairs, so an unknown flag is skipped together with its value
            // and an odd last word is ignored; a value that int.Parse or Enum.Parse cannot read
            // throws.
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--prefs")
                    prefs = args[i + 1];
                else if (args[i] == "--seed")
                    seed = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
                else if (args[i] == "--language")
                    language = Enum.Parse<SystemLanguage>(args[i + 1]);
            }

            // Start runs one frame itself, so the scene's Start methods have run before the first
            // command is read.
            Start(prefs, seed, language);
            string line;
            // Reads until input ends or a line trims to quit; any other line is one command, and
            // an empty answer prints nothing.
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                    break;
                string answer = Run(line);
                if (answer.Length > 0)
                    Console.WriteLine(answer);
            }
            return 0;
        }

        /// <summary>Sets up the device and the services, then loads the game's scene.</summary>
        public static void Start(string prefsPath, int seed, SystemLanguage language)
        {
            Host.NewScene(prefsPath, seed, language);
            // The game-services state lives beside the prefs file with .games appended, e.g.
            // slippy.prefs.games; a null prefs path keeps both in memory.
            PlayGamesPlatform.Configure(prefsPath == null ? null : prefsPath + ".games", SlippyScene.Achievements);
            // Each currency pack is registered with the store before the scene is built and woken.
            foreach ((string id, decimal price) in SlippyScene.CurrencyPacks)
                StandInStore.AddProduct(id, price, "USD");
            Host.LoadScene(SlippyScene.Build);
            // Subscribed only after LoadScene, because AppodealController.Instance is set in its
            // Awake, which LoadScene runs; a full-screen ad then sends Pause(true) when it opens
            // and Pause(false) when it closes.
            AppodealController.Instance.OnFullScreenAd += Host.Pause;
            Host.Step();
        }

        /// <summary>Runs one command and answers what it has to say.</summary>
        public static string Run(string command)
        {
            // At most two parts: the command word and the rest, e.g. "scroll List -40" gives
            // "scroll" and "List -40".
            string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    return "";
                case "tap":
                    // The mouse goes down on the first frame; the up is queued and the overlay
                    // button is clicked at once, then the second frame applies the up. The click's
                    // result is ignored, so a tap with no clickable OverlayButton still runs both
                    // frames.
                    Host.MouseDown();
                    Host.Step();
                    Host.MouseUp();
                    Host.Click("OverlayButton");
                    Host.Step();
                    return "";
                case "click":
                    if (!Host.Click(argument))
                        return "No button '" + argument + "' to click.";
                    Host.Step();
                    return "";
                case "key":
                    // Key names match case-insensitively; a name that is not a KeyCode throws.
                    Host.PressKey(Enum.Parse<KeyCode>(argument, true));
                    Host.Step();
                    return "";
                case "scroll":
                    string[] parts = argument.Split(' ');
                    // A missing or extra word fails the length check, so "scroll List" answers
                    // with the error; a bad number throws from float.Parse.
                    if (parts.Length != 2 || !Host.Drag(parts[0], float.Parse(parts[1], CultureInfo.InvariantCulture)))
                        return "No scroll view '" + parts[0] + "' to drag.";
                    Host.Step();
                    return "";
                case "wait":
                    // Wait steps the frames itself, e.g. 0.5 s gives ceil(30 - 0.001) = 30 frames,
                    // so no further Step follows.
                    Host.Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                    return "";
                case "pause":
                    // Pause runs no frame; resume steps once so the game reacts to coming back.
                    Host.Pause(true);
                    return "";
                case "resume":
                    Host.Pause(false);
                    Host.Step();
                    return "";
                case "screen":
                    return ScreenText();
                default:
                    return "Commands: tap, click NAME, key NAME, scroll NAME DX, wait SECONDS, pause, resume, screen, quit.";
            }
        }

        /// <summary>The game state and the texts on the screen, as the player would read them.</summary>
        public static string ScreenText()
        {
            // The state line comes first, then one indented line per visible label, in root order.
            StringBuilder text = new StringBuilder("State: " + EventContainer.Instance.CurrentState);
            foreach (GameObject root in Host.Roots)
            {
                foreach (Text label in root.GetComponentsInChildren<Text>())
                {
                    // A label counts as read only if it is enabled, has text, sits within the
                    // screen bounds and no CanvasGroup on it or above it is almost transparent.
                    if (label.enabled && label.text.Length > 0 && Host.OnScreen(label) && !Faded(label.transform))
                        text.Append('\n').Append("  ").Append(label.name).Append(": ").Append(label.text);
                }
            }
            return text.ToString();
        }

        private static bool Faded(Transform t)
        {
            // Walks from the label up to its root; alpha below 0.01 on any level hides it, e.g. a
            // parent group at alpha 0 hides every label inside, whatever their own alpha.
            for (; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.alpha < 0.01f)
                    return true;
            }
            return false;
        }
    }
}
