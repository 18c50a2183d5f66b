// Stand-in for the device's screen and fingers: a console host that reads one command a line (show, click, type,
// drag, scroll, wait, pick, gui, quit) and runs the player loop's frames between them. Tests drive the same host.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    /// <summary>A component that the console's `show` lists, with the text it gives.</summary>
    public interface IConsoleView { string Describe(); }
    /// <summary>A component that can refuse a console click (a disabled button).</summary>
    public interface IClickable { bool CanClick { get; } }
    /// <summary>A component that takes the console's `type`.</summary>
    public interface IConsoleInput { void Type(string text); }

    public sealed class ConsoleHost
    {
        public static ConsoleHost Current { get; private set; }
        public const float FrameTime = 1f / 30f;
        public const float Settle = 1f;

        readonly TextWriter output;
        readonly StringBuilder capture = new StringBuilder();
        readonly Queue<string> picks = new Queue<string>();
        public readonly List<string> Errors = new List<string>();
        public bool Quit { get; private set; }

        public ConsoleHost(TextWriter output)
        {
            this.output = output;
            Current = this;
        }

        public static void Print(string line)
        {
            if (Current == null) { Console.WriteLine(line); return; }
            lock (Current.capture) Current.capture.AppendLine(line);
            lock (Current.output) Current.output.WriteLine(line);
        }

        internal static void Error(string message)
        {
            Current?.Errors.Add(message);
            Console.Error.WriteLine("[error] " + message);
        }

        /// <summary>The file the next open-file dialog or photo picker answers with, or null (cancelled).</summary>
        public static string TakePick() => Current != null && Current.picks.Count > 0 ? Current.picks.Dequeue() : null;

        /// <summary>Runs frames for that much game time, and on after the web requests' replies. A request takes no game time: no
        /// frame runs while one is pending, so what a run shows does not hang on how fast this machine's server answers.</summary>
        public void RunFor(float seconds)
        {
            float end = Time.time + seconds;
            Stopwatch real = Stopwatch.StartNew();
            while ((Time.time < end || PlayerLoop.Waiting) && real.Elapsed.TotalSeconds < 120)
            {
                if (PlayerLoop.Waiting)
                {
                    Thread.Sleep(5);
                    end = Math.Max(end, Time.time + Settle);
                    continue;
                }
                PlayerLoop.RunFrame(FrameTime);
            }
        }

        public void Run(TextReader input)
        {
            string line;
            while (!Quit && (line = input.ReadLine()) != null) Execute(line);
            Debug.Close();
        }

        /// <summary>Runs one command and the frames after it; returns what it printed.</summary>
        public string Execute(string line)
        {
            lock (capture) capture.Clear();
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return "";
            string[] words = line.Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            try { Command(words[0], rest); }
            catch (Exception e) { Print("error: " + e.Message); }
            RunFor(Settle);
            lock (capture) return capture.ToString();
        }

        void Command(string verb, string rest)
        {
            switch (verb)
            {
                case "show": Show(); break;
                case "click": Click(Target(rest)); break;
                case "type":
                    {
                        string[] p = rest.Split(new[] { ' ' }, 2);
                        GameObject go = Target(p[0]);
                        IConsoleInput input = go.GetComponents<IConsoleInput>().FirstOrDefault() ?? throw new Exception(p[0] + " takes no text");
                        input.Type(p.Length > 1 ? p[1] : "");
                        break;
                    }
                case "drag":
                    {
                        string[] p = rest.Split(' ');
                        Drag(Target(p[0]), new Vector2(Number(p[1]), Number(p[2])));
                        break;
                    }
                case "scroll":
                    Input.SetScroll(Number(rest));
                    PlayerLoop.RunFrame(FrameTime);
                    break;
                case "wait": RunFor(Number(rest)); break;
                case "pick": picks.Enqueue(rest.Length == 0 || rest == "cancel" ? null : Path.GetFullPath(rest)); break;
                case "gui": GUILayout.pending = rest; break;
                case "quit": Quit = true; break;
                default: throw new Exception("unknown command " + verb + " (show, click, type, drag, scroll, wait, pick, gui, quit)");
            }
        }

        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        static GameObject Anchor => GameObject.Find("AnchorCenter");

        static string PathOf(GameObject go)
        {
            Transform anchor = Anchor?.transform;
            var names = new List<string>();
            for (Transform t = go.transform; t != null && t != anchor; t = t.parent) names.Insert(0, t.name);
            return string.Join("/", names);
        }

        /// <summary>An active object by its path under AnchorCenter (or from a root); a unique tail of the path is enough,
        /// and PATH#N picks the Nth of several objects that share it (as listed by show).</summary>
        public static GameObject Target(string path)
        {
            int hash = path.LastIndexOf('#');
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out int nth))
            {
                string tail = "/" + path.Substring(0, hash);
                var same = Anchor.GetComponentsInChildren<Transform>().Select(t => t.gameObject).Where(g => ("/" + PathOf(g)).EndsWith(tail)).ToList();
                if (nth < 1 || nth > same.Count) throw new Exception("no object " + path + " (" + same.Count + " end with " + tail.Substring(1) + ")");
                return same[nth - 1];
            }
            var active = Scene.Objects.Where(g => g.activeInHierarchy).ToList();
            var found = active.Where(g => PathOf(g) == path).ToList();
            if (found.Count == 0) found = active.Where(g => ("/" + PathOf(g)).EndsWith("/" + path)).ToList();
            if (found.Count > 1)
            {
                var ui = found.Where(g => Anchor != null && g.transform.IsChildOf(Anchor.transform)).ToList();
                if (ui.Count > 0) found = ui;
            }
            if (found.Count == 0) throw new Exception("no active object " + path);
            if (found.Count > 1) throw new Exception("more than one object ends with " + path + ": " + string.Join(", ", found.Select(PathOf)));
            return found[0];
        }

        void Show()
        {
            GameObject anchor = Anchor;
            if (anchor == null) return;
            foreach (GameObject go in anchor.GetComponentsInChildren<Transform>().Select(t => t.gameObject).Where(g => g != anchor))
            {
                string[] parts = go.GetComponents<IConsoleView>().Select(v => v.Describe()).Where(d => !string.IsNullOrEmpty(d)).ToArray();
                if (parts.Length > 0) Print(PathOf(go) + ": " + string.Join("; ", parts));
            }
        }

        static void Click(GameObject go)
        {
            if (go.GetComponents<IClickable>().Any(c => !c.CanClick)) { Print("(disabled) " + PathOf(go)); return; }
            Vector3 at = Input.mousePosition;
            Input.SetPointer(true, at);
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            PlayerLoop.RunFrame(FrameTime);
            Input.SetPointer(false, at);
            if (go) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (go) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>Presses, moves by the delta over several frames with OnDragStart/OnDrag/OnDragEnd, and releases.</summary>
        static void Drag(GameObject go, Vector2 delta)
        {
            if (go.GetComponents<IClickable>().Any(c => !c.CanClick)) { Print("(disabled) " + PathOf(go)); return; }
            const int steps = 8;
            Vector3 at = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            Input.SetPointer(true, at);
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            PlayerLoop.RunFrame(FrameTime);
            if (go) go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
            for (int i = 0; i < steps && go; i++)
            {
                at += (Vector3)(delta / steps);
                Input.SetPointer(true, at);
                go.SendMessage("OnDrag", delta / steps, SendMessageOptions.DontRequireReceiver);
                PlayerLoop.RunFrame(FrameTime);
            }
            Input.SetPointer(false, at);
            if (go) go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
            if (go) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            PlayerLoop.RunFrame(FrameTime);
        }
    }
}
