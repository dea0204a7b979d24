// The host: does the engine's part for the game's scripts. It builds the scene Intro, runs frames on the engine
// stand-in and reads a user's commands from standard input (see README.md), printing the screen on `show`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Parses the launch options, then feeds standard input to one Session line by line.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                // A trailing --data with no value is skipped by the i + 1 check; the given path is
                // made absolute against the current directory.
                if (args[i] == "--data" && i + 1 < args.Length) Application.persistentDataPath = Path.GetFullPath(args[++i]);
                else if (args[i] == "--online") Application.online = true;
            }
            var session = new Session(Console.Out);
            session.Start();
            string line;
            // Reading stops on a quit request from the game, at end of input, or when Execute
            // returns false; Stop runs after each of these.
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
                if (!session.Execute(line)) break;
            session.Stop();
            return 0;
        }
    }

    /// One run of the game: the scenes registered, the first scene loaded, and the user's commands applied.
    public sealed class Session
    {
        readonly TextWriter output;
        public Session(TextWriter output) { this.output = output; }

        /// <summary>
        /// Set by the sceneLoaded handler and cleared by Frame before each step, so it tells
        /// whether that step loaded a scene.
        /// </summary>
        bool sceneLoaded;
        void OnSceneLoaded(Scene scene, LoadSceneMode mode) { sceneLoaded = true; }

        public void Start()
        {
            Scenes.SceneRegistry.RegisterAll();
            // Subscribed before the first load so that Frame sees that load and steps on until
            // Intro has started.
            SceneManager.sceneLoaded += OnSceneLoaded;
            Engine.LoadFirstScene("Intro");
            Frame();
        }

        // One frame, and one more after a scene load, so that the loaded scene has started (Start) before the user's next command.
        void Frame()
        {
            sceneLoaded = false;
            Engine.Step();
            // At most ten extra steps: each step that loads another scene earns one more, so a
            // chain of loads ends after eleven steps in all.
            for (int i = 0; sceneLoaded && i < 10; i++)
            {
                sceneLoaded = false;
                Engine.Step();
            }
        }

        public void Stop()
        {
            // Unsubscribes, broadcasts OnApplicationQuit, then saves PlayerPrefs, so preferences
            // written while handling the quit are saved too.
            SceneManager.sceneLoaded -= OnSceneLoaded;
            Engine.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        /// Runs one command line; false when the run should end.
        public bool Execute(string line)
        {
            // Everything from # on is a comment: "tap Back # close" runs as "tap Back".
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            line = line.Trim();
            if (line.Length == 0) return true;
            // Only the first space splits, so the rest keeps its inner spaces for paths such as
            // "Canvas/My Panel".
            var parts = line.Split(new[] { ' ' }, 2);
            string cmd = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
            try
            {
                switch (cmd)
                {
                    // quit, show, wait and unknown commands return here and skip the Frame at the
                    // end; wait steps the engine itself through Engine.Run.
                    case "quit": return false;
                    case "show": Show(); return true;
                    case "wait":
                        // Invariant culture, so "0.5" means half a second whatever the machine's
                        // locale.
                        float s = float.Parse(rest, CultureInfo.InvariantCulture);
                        Engine.Run(s);
                        output.WriteLine("waited " + rest + " s");
                        return true;
                    case "tap": Pointer(rest, HostPointer.Click, "tapped"); break;
                    case "hold": Pointer(rest, HostPointer.Down, "holding"); break;
                    case "release": Pointer(rest, HostPointer.Up, "released"); break;
                    case "drag":
                    {
                        // "drag Canvas/My Panel 10 -5" gives path "Canvas/My Panel", dx 10 and dy
                        // -5.
                        var a = SplitLast(rest, 2);
                        float dx = F(a[1]), dy = F(a[2]);
                        Pointer(a[0], g => HostPointer.Drag(g, dx, dy), "dragged");
                        break;
                    }
                    case "slide":
                    {
                        var a = SplitLast(rest, 1);
                        float v = F(a[1]);
                        Pointer(a[0], g => HostPointer.Slide(g, v), "slid to " + a[1]);
                        break;
                    }
                    case "select":
                    {
                        var a = SplitLast(rest, 1);
                        int index = int.Parse(a[1], CultureInfo.InvariantCulture);
                        Pointer(a[0], g => HostHooks.Select(g, index), "selected " + index);
                        break;
                    }
                    case "key":
                        // Case is ignored, so "space" names KeyCode.Space; an unknown name throws
                        // ArgumentException, which the catch below reports.
                        var key = (KeyCode)Enum.Parse(typeof(KeyCode), rest, true);
                        Input.HostTap(key);
                        output.WriteLine("pressed " + key);
                        break;
                    case "tilt":
                        var acc = Input.acceleration;
                        // Only x changes; y and z keep their current values.
                        Input.HostSetAcceleration(new Vector3(F(rest), acc.y, acc.z));
                        output.WriteLine("tilted to " + rest);
                        break;
                    case "alert": output.WriteLine(HostHooks.AnswerAlert(rest)); break;
                    case "push":
                        var data = new Dictionary<string, string>();
                        // Words without '=' or starting with it are dropped, a later key
                        // overwrites an earlier one, and only the first '=' splits: "a=1 b=x=y"
                        // gives a=1 and b=x=y.
                        foreach (var kv in rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            int eq = kv.IndexOf('=');
                            if (eq > 0) data[kv.Substring(0, eq)] = kv.Substring(eq + 1);
                        }
                        output.WriteLine(HostHooks.Push(data));
                        break;
                    default: output.WriteLine("unknown command: " + cmd); return true;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException)
            {
                output.WriteLine("bad command: " + line + " (" + e.Message + ")");
                return true;
            }
            // Pointer, key, tilt, alert and push commands all advance a frame, even when refused.
            Frame();
            return true;
        }

        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
        /// <summary>
        /// Splits on runs of spaces; the last n words are the values and the rest, rejoined with
        /// single spaces, is the path; fewer than n+1 words throws FormatException.
        /// </summary>
        static string[] SplitLast(string s, int n)
        {
            var words = s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < n + 1) throw new FormatException("expected a path and " + n + " value(s)");
            var r = new string[n + 1];
            r[0] = string.Join(" ", words.Take(words.Length - n));
            for (int i = 0; i < n; i++) r[i + 1] = words[words.Length - n + i];
            return r;
        }

        void Pointer(string path, Func<GameObject, string> action, string done)
        {
            var go = Resolve(path, out string why);
            if (go == null) { output.WriteLine("refused: " + path + ": " + why); return; }
            // The path is taken before the action runs, so the output names the object where it
            // was when acted on; a null reason means success.
            string where = PathOf(go), reason = action(go);
            output.WriteLine(reason == null ? done + " " + where : "refused: " + where + ": " + reason);
        }

        /// The object at PATH: a full path, the end of one, or a unique name; active objects first.
        public static GameObject Resolve(string path, out string why)
        {
            // Slashes at the ends are ignored, so "/Canvas/Back/" equals "Canvas/Back".
            path = path.Trim('/');
            var all = Engine.AllObjects().ToList();
            // A whole path or a tail on name boundaries: "Back" matches "Canvas/Back" but not
            // "Canvas/FeedBack".
            Func<GameObject, bool> match = g => { var p = PathOf(g); return p == path || p.EndsWith("/" + path); };
            var active = all.Where(g => g.activeInHierarchy && match(g)).ToList();
            if (active.Count == 1) { why = null; return active[0]; }
            if (active.Count > 1)
            {
                // Among several active matches, the one with an input handler wins if it is the
                // only such one.
                var handlers = active.Where(HasHandler).ToList();
                if (handlers.Count == 1) { why = null; return handlers[0]; }
                why = "ambiguous, " + active.Count + " objects match: " + string.Join(", ", active.Take(4).Select(PathOf));
                return null;
            }
            // "hidden" means matches exist but none is active in the hierarchy.
            why = all.Any(match) ? "hidden" : "no such object";
            return null;
        }

        static bool HasHandler(GameObject g)
        {
            // An object counts when it has any of these components or an active, enabled segmented
            // control.
            return g.GetComponent<Selectable>() != null || g.GetComponent<IPointerClickHandler>() != null || g.GetComponent<IPointerDownHandler>() != null
                || g.GetComponent<IDragHandler>() != null || g.GetComponent<EventTrigger>() != null || HostHooks.Segmented(g) != null;
        }

        public static string PathOf(GameObject g)
        {
            var names = new List<string>();
            // Walks up to the root and reverses the names, e.g. "GarageCanvas/BuyButton".
            for (var t = g.transform; t != null; t = t.parent) names.Add(t.gameObject.name);
            names.Reverse();
            return string.Join("/", names);
        }

        public void Show()
        {
            var active = SceneManager.GetActiveScene();
            var scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i)).ToList();
            // The DontDestroyOnLoad scene is reached through any object placed in it; every entry
            // then passes the IsValid filter before printing.
            scenes.Add(Engine.AllObjects().Select(g => g.scene).FirstOrDefault(s => s.name == "DontDestroyOnLoad"));
            foreach (var s in scenes.Where(s => s.IsValid()))
                output.WriteLine("scene " + s.name + (s == active ? " (active)" : "") + ": " + string.Join(", ", s.GetRootGameObjects().Select(g => g.name + (g.activeSelf ? "" : " (inactive)"))));
            // Only objects active in the hierarchy that have something to describe are listed,
            // indented under the scenes.
            foreach (var g in Engine.AllObjects().Where(g => g.activeInHierarchy))
            {
                var state = Describe(g);
                if (state.Count > 0) output.WriteLine("  " + PathOf(g) + ": " + string.Join("; ", state));
            }
        }

        static List<string> Describe(GameObject g)
        {
            var s = new List<string>();
            var text = g.GetComponent<Text>();
            // Disabled components are skipped; newlines are escaped so each object stays on one
            // output line.
            if (text != null && text.enabled) s.Add("text \"" + (text.text ?? "").Replace("\n", "\\n") + "\"");
            var button = g.GetComponent<Button>();
            if (button != null && button.enabled) s.Add(g.GetComponent<Selectable>().IsInteractable() ? "button" : "button (not interactable)");
            var toggle = g.GetComponent<Toggle>();
            if (toggle != null && toggle.enabled) s.Add("toggle " + (toggle.isOn ? "on" : "off") + (g.GetComponent<Selectable>().IsInteractable() ? "" : " (not interactable)"));
            var slider = g.GetComponent<Slider>();
            // The value rounds to at most two decimals (0.333 prints 0.33), while the range prints
            // in full.
            if (slider != null && slider.enabled) s.Add("slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + " of " + slider.minValue.ToString(CultureInfo.InvariantCulture) + ".." + slider.maxValue.ToString(CultureInfo.InvariantCulture));
            var image = g.GetComponent<Image>();
            if (image != null && image.enabled && image.type == Image.Type.Filled) s.Add("fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            var segmented = HostHooks.Segmented(g);
            if (segmented != null) s.Add(segmented);
            return s;
        }
    }
}
