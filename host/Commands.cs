// The player's part: typed commands that click, type, hold keys and touches, play frames and show the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// A key or a touch control pressed by the "key" or "touch" command, waiting to be released.
    /// </summary>
    class Held
    {
        public KeyCode Key;
        public ETCButton Touch;
        /// <summary>
        /// Frames left before release. Play counts this down after each frame.
        /// </summary>
        public int Frames;
    }

    /// <summary>
    /// Shared by Execute, which adds entries, and Play, which releases them. Clear empties it when
    /// the scene is rebuilt.
    /// </summary>
    static readonly List<Held> held = new List<Held>();
    /// <summary>
    /// Parsing and printing use the invariant culture, so "0.5" parses and positions print with a
    /// dot in any locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    internal static void Clear()
    {
        held.Clear();
    }

    public static bool Execute(string line)
    {
        // Splits into at most three parts: the command, a name, and the rest of the line. So "type
        // LevelInput 1 2" sets the text to "1 2".
        var p = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string name = p.Length > 1 ? p[1] : "";
        // An empty or all-blank line runs no command and falls through to the quit check.
        switch (p.Length == 0 ? "" : p[0])
        {
            case "":
                break;
            case "click":
                // Find only returns objects that Visible accepts, so a button on a hidden page
                // gives "no button".
                var b = Find<Button>(name);
                if (b == null)
                    Engine.Log("no button " + name);
                else
                    b.onClick.Invoke();
                break;
            case "type":
                var f = Find<InputField>(name);
                if (f == null)
                    Engine.Log("no field " + name);
                else
                    f.text = p.Length > 2 ? p[2] : "";
                break;
            case "key":
                KeyCode k;
                if (!Enum.TryParse(name, true, out k))
                {
                    Engine.Log("no key " + name);
                    break;
                }
                // The key goes down now but is released only while Play runs frames. It stays down
                // until a later "wait" covers its frames, which default to 0.1 seconds, or 6
                // frames.
                Input.SetKey(k, true);
                held.Add(new Held { Key = k, Frames = Frames(p, 0.1f) });
                break;
            case "touch":
                var t = Find<ETCButton>(name);
                if (t == null)
                {
                    Engine.Log("no control " + name);
                    break;
                }
                // The control is pressed now, then held before each played frame and released when
                // its count runs out.
                t.Press();
                held.Add(new Held { Touch = t, Frames = Frames(p, 0.1f) });
                break;
            case "wait":
                // Here the seconds are the second word, with a default of 0. For example, "wait
                // 0.5" plays 30 frames, and "wait" alone plays none.
                Play(Frames(p, 0, 1));
                break;
            case "show":
                Engine.Log(Show());
                break;
            case "quit":
                return false;
            default:
                Engine.Log("unknown command " + p[0]);
                break;
        }
        // Returns false when the engine has asked to quit, which ends the read loop in Main just
        // as "quit" does.
        return !Engine.QuitRequested;
    }

    /// <summary>
    /// Converts seconds to frames at 60 per second, rounded. For example, "0.25" gives 15. A
    /// missing or unparsable word falls back to def.
    /// </summary>
    static int Frames(string[] p, float def, int at = 2)
    {
        float s;
        if (p.Length <= at || !float.TryParse(p[at], NumberStyles.Float, Inv, out s))
            s = def;
        return (int)Math.Round(s * 60);
    }

    // Plays frames; held touches are held each frame, keys and touches let go at their frame.
    static void Play(int frames)
    {
        // Stops early if the engine asks to quit partway through the frames.
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
        {
            foreach (var h in held.ToArray())
                if (h.Touch != null)
                    h.Touch.Hold();
            // Holds run before the frame, so a pressed callback sees every frame that the control
            // is held.
            Engine.Frame();
            // Loops over a copy because items are removed from held inside the loop. A count of 0
            // or less still keeps the input for one frame, since the check comes after the frame.
            foreach (var h in held.ToArray())
                if (--h.Frames <= 0)
                {
                    held.Remove(h);
                    if (h.Touch != null)
                        h.Touch.Release();
                    else
                        Input.SetKey(h.Key, false);
                }
        }
    }

    // The menu page is drawn over the HUD (with its controls) and the board: they are hidden while it is open.
    static bool Visible(Component c)
    {
        if (c == null || !c.gameObject.activeInHierarchy)
            return false;
        // While the menu is active, this walks up the parents. Anything under GamePage or Board
        // counts as hidden, even if it is active itself.
        if (SceneBuilder.HomePage.activeInHierarchy)
            for (var t = c.transform; t != null; t = t.parent)
                if (t.gameObject == SceneBuilder.GamePage || t.gameObject == SceneBuilder.Board)
                    return false;
        return true;
    }

    static T Find<T>(string name) where T : Component
    {
        // Returns the first visible object with that exact name, so a hidden object with the same
        // name is skipped.
        foreach (var c in UnityEngine.Object.FindObjectsOfType<T>())
            if (c.gameObject.name == name && Visible(c))
                return c;
        return null;
    }

    /// <summary>
    /// Builds a text report with three parts. It lists the labels of visible pages, then each
    /// visible non-empty Text as "name: text" with line breaks shown as " / ". It then adds every
    /// non-empty TextMesh with its world position, which is not checked by Visible.
    /// </summary>
    public static string Show()
    {
        var sb = new StringBuilder("pages:");
        foreach (var pg in SceneBuilder.Pages)
            if (pg.Value != null && Visible(pg.Value.transform))
                sb.Append(' ').Append(pg.Key);
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>())
            if (Visible(t) && !string.IsNullOrEmpty(t.text))
                sb.Append('\n').Append(t.gameObject.name).Append(": ").Append(t.text.Replace("\r", "").Replace("\n", " / "));
        foreach (var m in UnityEngine.Object.FindObjectsOfType<TextMesh>())
            if (!string.IsNullOrEmpty(m.text))
            {
                var at = m.transform.position;
                sb.Append('\n').Append(m.gameObject.name).Append(" at x=").Append(at.x.ToString("0.00", Inv))
                    .Append(" y=").Append(at.y.ToString("0.00", Inv)).Append(": ").Append(m.text);
            }
        var gc = Singleton<GameController>.Instance;
        // Without a GameController, the report has only the UI part.
        if (gc == null)
            return sb.ToString();
        var pl = gc.Player;
        var pos = pl.transform.position;
        sb.Append("\nplayer x=").Append(pos.x.ToString("0.00", Inv)).Append(" y=").Append(pos.y.ToString("0.00", Inv));
        // Shows "small" if IsChild is set, otherwise "fire" if CanAttack is set, otherwise "big".
        sb.Append(pl.IsChild ? " small" : pl.CanAttack ? " fire" : " big");
        if (pl.BatTu || pl.isProtected)
            sb.Append(" invincible");
        if (!pl.gameObject.activeInHierarchy)
            sb.Append(" hidden");
        sb.Append(" lives=").Append(gc.Life).Append(" score=").Append(gc.Score).Append(" coins=").Append(gc.Coin);
        // A CurState of 100 prints as "T", giving "level=T-3". Any other state prints as its
        // number, as in "level=2-1".
        sb.Append(" level=").Append(gc.CurState == 100 ? "T" : gc.CurState.ToString()).Append('-').Append(gc.CurLevel);
        return sb.ToString();
    }
}
