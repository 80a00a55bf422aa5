using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The typed input that stands in for touches: tap, press, release, drag, wait, look, quit.
    /// Each returns false on quit.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// One step of a sixtieth of a second. It runs after every pointer event and after every
        /// frame of a drag.
        /// </summary>
        const float Frame = 1f / 60f;
        /// <summary>
        /// Maps a file path to the UTC write time last seen for it. A file is reported again only
        /// when that time changes.
        /// </summary>
        static readonly Dictionary<string, DateTime> seenFiles = new Dictionary<string, DateTime>();

        /// <summary>Registers the scenes and loads the first one.</summary>
        public static void Start(string scene)
        {
            Scenes.Register();
            // The first pass records what is already in the cache without printing, so only files
            // written after start are reported.
            WatchFiles(false);
            Host.AfterFrame = () => WatchFiles(true);
            Host.LoadScene(scene);
        }

        public static bool Run(string line)
        {
            // Empty entries are dropped, so repeated spaces never produce blank words. A blank
            // line or one starting with "#" is skipped and keeps the run going.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return true;
            // Parsed with the invariant culture, so "0.5" reads the same under every locale. A
            // missing or malformed number throws.
            float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            switch (words[0])
            {
                case "quit": return false;
                case "wait": Host.Run(F(1)); break;
                // tap sends down, up and click. press sends only down. release sends only up, with
                // no click.
                case "tap": Pointer(words, true, true, true); break;
                case "press": Pointer(words, true, false, false); break;
                case "release": Pointer(words, false, true, false); break;
                case "drag": if (Touchable(words) is GameObject g) Drag(g, F(2), F(3), F(4)); break;
                case "look": if (Find(words) is GameObject l) Host.Output(Look(l)); break;
                default: Host.Output("unknown command: " + words[0]); break;
            }
            return true;
        }

        static GameObject Find(string[] words)
        {
            var g = words.Length > 1 ? GameObject.Find(words[1]) : null;
            if (g == null) Host.Output("no such object: " + (words.Length > 1 ? words[1] : ""));
            return g;
        }

        // A pointer reaches only what has some size on screen: nothing in its chain is scaled to zero.
        static GameObject Touchable(string[] words)
        {
            var g = Find(words);
            for (var t = g?.transform; t != null; t = t.parent)
                if (t.localScale.x == 0 || t.localScale.y == 0) { Host.Output("not visible: " + words[1]); return null; }
            return g;
        }

        static void Pointer(string[] words, bool down, bool up, bool click)
        {
            var g = Touchable(words);
            if (g == null) return;
            var data = new PointerEventData();
            Host.RunStarts();
            if (down)
            {
                foreach (var h in g.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
                // Scripts that use OnMouseDown/OnMouseUp get the press as well as the
                // pointer-handler interfaces.
                g.SendMessage("OnMouseDown");
            }
            if (up)
            {
                foreach (var h in g.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
                g.SendMessage("OnMouseUp");
            }
            if (click)
                foreach (var h in g.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
            Host.Step(Frame);
        }

        static void Drag(GameObject g, float dx, float dy, float seconds)
        {
            // The drag is cut into sixtieths of a second, at least one frame. For example, 0.5 s
            // gives 30 frames, so dx 300 moves 10 per frame. A zero or negative time gives a
            // single frame.
            int frames = Math.Max(1, (int)Math.Round(seconds * 60));
            var data = new PointerEventData { delta = new Vector2(dx / frames, dy / frames) };
            Host.RunStarts();
            // The object's bool test fails once it is destroyed, so a handler that destroys it
            // ends the drag early.
            for (int i = 0; i < frames && g; i++)
            {
                foreach (var h in g.GetComponents<IDragHandler>()) h.OnDrag(data);
                Host.Step(Frame);
            }
            if (g) foreach (var h in g.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        }

        /// <summary>The object's state: active, position, scale, its sprite and colour, its text.</summary>
        public static string Look(GameObject g)
        {
            var parts = new List<string> { g.name + ":", g.activeInHierarchy ? "active" : "inactive",
                "position " + g.transform.position, "scale " + g.transform.localScale };
            // The type pattern alone does not see Unity's null for a missing or destroyed
            // component, so the explicit != null check is kept.
            if (g.GetComponent<Image>() is Image img && img != null) parts.Add("sprite " + (img.sprite != null ? img.sprite.name : "none") + " colour " + img.color);
            if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sr && sr != null) parts.Add("sprite " + (sr.sprite != null ? sr.sprite.name : "none") + " colour " + sr.color + " order " + sr.sortingOrder);
            if (g.GetComponent<TMPro.TextMeshProUGUI>() is TMPro.TextMeshProUGUI tmp && tmp != null) parts.Add("text \"" + tmp.text + "\"");
            if (g.GetComponent<Text>() is Text text && text != null) parts.Add("text \"" + text.text + "\"");
            if (g.GetComponent<Slider>() is Slider slider && slider != null) parts.Add("value " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            return string.Join(" ", parts);
        }

        // Prints each file that the game writes to its cache folder.
        static void WatchFiles(bool print)
        {
            foreach (var f in Directory.GetFiles(Application.temporaryCachePath))
            {
                var time = File.GetLastWriteTimeUtc(f);
                if (seenFiles.TryGetValue(f, out var seen) && seen == time) continue;
                seenFiles[f] = time;
                if (print) Host.Output("file: " + f + " (" + new FileInfo(f).Length + " bytes)");
            }
        }
    }
}
