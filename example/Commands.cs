// Start of the game: typed commands that drive the mouse, buttons and frames, and print the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Returns false only for quit, which stops the read loop. A command that acts on the game is
/// followed by one EngineHost.Step so that a frame sees it. Screen, wait and the error replies
/// return without that step.
/// </summary>
public static class Commands
{
    public const string Usage = "commands: press X Y | move X Y | release | click NAME | wait SECONDS | screen | quit";

    public static bool Run(string line, TextWriter output, bool realTime = false)
    {
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var arg = string.Join(" ", a.Skip(1));
        float x = 0, y = 0;
        // True only when exactly two numbers follow the word; press or move without them fall
        // through to the usage reply.
        var xy = a.Length == 3 && Num(a[1], out x) && Num(a[2], out y);
        switch (a.FirstOrDefault())
        {
            case null: return true;
            case "quit": return false;
            case "press" when xy: EngineHost.MouseDown(x, y); break;
            case "move" when xy: EngineHost.MouseMove(x, y); break;
            case "release": EngineHost.MouseUp(); break;
            // The click happens inside this guard; when no element matches, matching goes on to
            // the next case.
            case "click" when Click(arg): break;
            case "click" when arg != "": output.WriteLine("no " + arg); return true;
            case "screen": Print(output); return true;
            case "wait" when a.Length == 2 && Num(a[1], out x):
                // Sixty frames per second of wait: wait 0.5 gives 30 steps, and wait 0 or a
                // negative value gives none. In real time each step sleeps 16 ms.
                for (int i = (int)Math.Round(x * 60); i > 0; i--)
                {
                    EngineHost.Step();
                    Thread.Sleep(realTime ? 16 : 0);
                }
                return true;
            default: output.WriteLine(Usage); return true;
        }
        EngineHost.Step();
        return true;
    }

    static bool Num(string s, out float v) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);

    static bool Click(string path)
    {
        // The first match in Live's order wins: an active element that carries a Button or a
        // Toggle and whose name path ends with the given path. The Component cast lets ?? join the
        // two types.
        var t = Live().FirstOrDefault(t => Is(t, path) && (t.GetComponent<Button>() ?? (Component)t.GetComponent<Toggle>()) != null);
        // Toggle is tried first, so an element holding both is only flipped.
        if (t?.GetComponent<Toggle>() is Toggle toggle)
        {
            toggle.isOn = !toggle.isOn;
        }
        else if (t?.GetComponent<Button>() is Button button)
        {
            // The EventTrigger pointer calls bracket the click and run even when the button is
            // off; only onClick waits for interactable.
            var trigger = t.GetComponent<EventTrigger>();
            trigger?.OnPointerDown();
            if (button.interactable)
            {
                button.onClick.Invoke();
            }
            trigger?.OnPointerUp();
        }
        return t != null;
    }

    static bool Is(Transform t, string path)
    {
        // Matches from the last part upward, one parent per part: for a/b the element must be
        // named b and its parent a, whatever lies above; (Clone) is ignored in names.
        foreach (var part in path.Split('/').Reverse())
        {
            if (t == null || Name(t) != part)
            {
                return false;
            }
            t = t.parent;
        }
        return true;
    }

    static IEnumerable<Transform> Live() => EngineHost.Roots.SelectMany(g => Active(g.transform));

    /// <summary>
    /// Preorder: an element comes before its children, and an inactive one hides its whole subtree
    /// whatever its children's own flags.
    /// </summary>
    static IEnumerable<Transform> Active(Transform t) => t.gameObject.activeSelf
        ? t.Cast<Transform>().SelectMany(Active).Prepend(t) : Enumerable.Empty<Transform>();

    static string Name(Transform t) => t.name.Replace("(Clone)", "");

    static string At(float x, float y) => $" at ({(int)Math.Round(x)}, {(int)Math.Round(y)})";

    static void Print(TextWriter o)
    {
        // Each active direct child of Canvas is a view; its name heads a block, and Skip(1) keeps
        // it out of its own list.
        foreach (var view in GameObject.Find("Canvas").transform.Cast<Transform>().Where(v => v.gameObject.activeSelf))
        {
            o.WriteLine(Name(view));
            foreach (var t in Active(view).Skip(1))
            {
                var n = " " + Name(t);
                if (t.GetComponent<Text>() is Text text)
                {
                    o.WriteLine($"  text{n}: \"{text.text}\"");
                }
                if (t.GetComponent<Button>() is Button b)
                {
                    o.WriteLine("  button" + n + (b.interactable ? "" : " (off)"));
                }
                if (t.GetComponent<Toggle>() is Toggle g)
                {
                    o.WriteLine($"  toggle{n}: " + (g.isOn ? "on" : "off"));
                }
                if (t.name.StartsWith("picStar") && t.GetComponent<Image>() is Image i)
                {
                    o.WriteLine(FormattableString.Invariant($"  star{n}: {i.fillAmount:0.00} {i.sprite?.name}").TrimEnd());
                }
                if (t.GetComponent<DOTweenAnimation>() != null && t is RectTransform r)
                {
                    o.WriteLine(" " + n + At(r.anchoredPosition.x, r.anchoredPosition.y));
                }
            }
        }
        foreach (Transform level in GameObject.Find("GameView").transform)
        {
            o.WriteLine("level " + Name(level));
            foreach (Transform t in level)
            {
                var p = Camera.main.WorldToScreenPoint(t.position);
                // Folds the rounded angle into -179..180: 270 gives (270 + 539) % 360 - 179 = -90,
                // and 0 gives 179 - 179 = 0, which prints no rotation.
                var z = ((int)Math.Round(t.eulerAngles.z) % 360 + 539) % 360 - 179;
                o.WriteLine("  " + Name(t) + At(p.x, p.y) + (z == 0 ? "" : " rotation " + z));
                foreach (var f in t.GetComponent<MeshRenderer>()?.Floats ?? new Dictionary<string, float>())
                {
                    o.WriteLine(FormattableString.Invariant($"    {f.Key} {f.Value:0.00}"));
                }
                // Active(t) includes t itself; each element with a child named picSize reports its
                // own screen position and that child's x scale.
                foreach (var s in Active(t).Select(d => d.Find("picSize")).Where(s => s != null))
                {
                    var h = Camera.main.WorldToScreenPoint(s.parent.position);
                    o.WriteLine(FormattableString.Invariant($"    {Name(s.parent)}{At(h.x, h.y)} picSize {s.localScale.x:0.00}"));
                }
            }
        }
        o.WriteLine("balls in flight: " + Live().Count(t => t.CompareTag("Ball")));
    }
}
