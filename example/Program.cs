/*
 * Builds a console-driven scene of game objects and lets a user drive it one text command at a
 * time. Build creates the object tree: two audio holders, two nested title screens, and a
 * background that holds item and cat templates, shelf anchors with their placeholders, a Broken
 * anchor, characters, strike marks and a timer text. Build then runs one Engine.Frame. Main passes
 * each input line to Type while Engine.Running stays true. Type points Engine.Pointer at an object
 * for hover and click, sends the escape key, advances frames for wait, or prints the tree through
 * Show; Find resolves the slash-separated paths that hover and click take.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Each row is one shelf. The first value is the x of its place_N anchor and the rest are
    /// placeholder x values. Row n sits at y = 3 - 1.5n, so row 0 is at 3 and row 4 is at -3.
    /// </summary>
    private static readonly float[][] _shelves =
    {
        new[] { 3f, 1.5f, 4.5f },
        new[] { -3.5f, -5f, -2f },
        new[] { -6.5f, -7.5f, -5.5f, -3.5f },
        new[] { 4f, 2f, 6f },
        new[] { 2.5f, .5f, 4.5f },
    };

    public static void Main()
    {
        Build();
        string line;
        // Running is checked before each read, so once a command turns it false the loop ends
        // without waiting for more input. End of input also ends it.
        while (Engine.Running && (line = Console.ReadLine()) != null)
        {
            Type(line);
        }
    }

    public static void Build()
    {
        Engine.Scene = new GameObject("Scene");
        Add("BGM", null, 0, 0, typeof(AudioSource), typeof(BGMAudioController));
        Add("SFX", null, 0, 0, typeof(AudioSource), typeof(AudioSource), typeof(AudioSource), typeof(SFXAudioController));
        // Add returns the object it makes, so the inner call's result becomes the parent: strelka
        // at (6, -3) is a child of intro.
        Add("strelka", Add("intro", null, 0, 0, typeof(SpriteRenderer)), 6, -3, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(StartButton));
        var start = Add("startbutton", Add("title", null, 0, 0, typeof(SpriteRenderer)), 0, -2, typeof(SpriteRenderer), typeof(CapsuleCollider2D), typeof(CircleCollider2D), typeof(StartButton));
        // Engine.Frame counts an object as under the pointer only while one of its colliders is
        // enabled. Both start button colliders are off here, so hover and click do nothing to it
        // at first.
        start.GetComponent<CapsuleCollider2D>().enabled = false;
        start.GetComponent<CircleCollider2D>().enabled = false;

        var bg = Add("BG", null, 0, 0, typeof(SpriteRenderer), typeof(WorldLogic), typeof(PunishmentLogic));
        var items = Add("Items", bg, 0, 10);
        foreach (var kind in new[] { "cup", "vase", "plant", "laptop" })
        {
            // Each item template sits at world (0, 10) under Items. Gravity is zeroed so the
            // frame's physics step leaves it still.
            var item = Add(kind + "_idle", items, 0, 10, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(PolygonCollider2D), typeof(ItemLogic));
            item.GetComponent<Rigidbody2D>().gravityScale = 0;
            // The broken variant is a child of its idle item and begins with its collider off.
            Add(kind + "_broken", item, 0, 10, typeof(SpriteRenderer), typeof(PolygonCollider2D)).GetComponent<PolygonCollider2D>().enabled = false;
        }
        var cats = Add("Cats", bg, 0, 10);
        foreach (var kind in new[] { "cat_ginger", "cat_black", "cat_white" })
        {
            Add(kind, cats, 0, 10, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Animator), typeof(CatLogic)).GetComponent<Rigidbody2D>().gravityScale = 0;
        }
        for (var n = 0; n < _shelves.Length; n++)
        {
            var y = 3 - 1.5f * n;
            Add("place_" + n, bg, _shelves[n][0], y);
            var holders = Add("placeholders_" + n, bg, 0, y);
            for (var i = 1; i < _shelves[n].Length; i++)
            {
                // Row 2, index 2 gets the special name placeholder_laptop, at x -5.5 and y 0.
                // Every other placeholder is named by shelf and index, e.g. placeholder_0_1 at
                // (1.5, 3).
                Add(n == 2 && i == 2 ? "placeholder_laptop" : "placeholder_" + n + "_" + i, holders, _shelves[n][i], y);
            }
        }
        Add("Broken", bg, 0, -4.8f);
        Add("cleaner", bg, -8, -4, typeof(SpriteRenderer));
        Add("mom", bg, 0, 0, typeof(SpriteRenderer));
        Add("gameover", Add("dad", bg, 0, 0, typeof(SpriteRenderer)), 0, -2, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(GameoverButton));
        for (var i = 1; i <= 3; i++)
        {
            // Three strike marks at x 6, 7 and 8, all starting at sorting order -10.
            Add("strike_" + i, bg, 5 + i, 4.5f, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sortingOrder = -10;
        }
        Add("TimerText", bg, -7, 4.5f, typeof(Text));
        // One frame gives every active script its Awake and Start before the first command is
        // read.
        Engine.Frame();
    }

    private static GameObject Add(string name, GameObject parent, float x, float y, params Type[] components)
    {
        var go = new GameObject(name, components);
        // The parent is set before the position, so (x, y) is a world position even under a moved
        // parent.
        go.transform.parent = parent == null ? null : parent.transform;
        go.transform.position = new Vector3(x, y);
        var sprite = go.GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            // Each renderer gets its own sprite named after the object, which Show prints.
            sprite.sprite = new Sprite { name = name };
        }
        return go;
    }

    public static void Type(string line)
    {
        // Splits into at most two parts, so "click Items/cup_idle" gives the command and the whole
        // path. A line with no space gives an empty argument.
        var words = line.Trim().Split(' ', 2);
        var arg = words.Length > 1 ? words[1].Trim() : "";
        float seconds;
        switch (words[0])
        {
            case "hover":
            case "click":
                var target = Find(arg);
                if (target == null)
                {
                    Console.WriteLine("nothing is named " + arg);
                    return;
                }
                Engine.Pointer = target;
                // Hover and click differ only in the click flag. The pointer stays set afterwards,
                // so later frames keep treating that object as hovered.
                Engine.Frame(words[0] == "click");
                break;
            case "key":
                if (arg != "escape")
                {
                    goto default;
                }
                Engine.Frame(false, KeyCode.Escape);
                break;
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    goto default;
                }
                // The frame count is seconds / 0.02 rounded: "wait 0.5" runs 25 frames and "wait
                // 61" runs 3050. Math.Round rounds halves to even, so "wait 0.01" runs none.
                for (var i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
                {
                    Engine.Frame();
                }
                break;
            case "show":
                // Skip(1) drops the scene root, which the collection lists first. Inactive objects
                // and everything under them are left out.
                foreach (var t in Engine.Scene.GetComponentsInChildren<Transform>().Skip(1))
                {
                    Console.WriteLine(Show(t));
                }
                break;
            default:
                Console.WriteLine("commands: hover PATH, click PATH, key escape, wait SECONDS, show");
                break;
        }
    }

    private static GameObject Find(string path)
    {
        // The first name is searched anywhere in the active scene, and each later name must be a
        // direct child of the previous match. Any miss gives null.
        var names = path.Split('/');
        var found = GameObject.Find(names[0]);
        for (var i = 1; i < names.Length && found != null; i++)
        {
            // The collection includes all descendants, so the parent test keeps only direct
            // children. When two children share a name, the first one found wins.
            found = found.GetComponentsInChildren<Transform>().Where(t => t.parent == found.transform && t.name == names[i]).Select(t => t.gameObject).FirstOrDefault();
        }
        return found;
    }

    private static string Show(Transform t)
    {
        // For example, "cup_idle (0, 10) scale 1". Formatting is culture-invariant, so the decimal
        // point is always a dot.
        var line = string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##}, {2:0.##}) scale {3:0.##}", t.name, t.position.x, t.position.y, t.localScale.x);
        // Two spaces are added per ancestor below the scene root, since parent is null at the
        // root.
        for (var up = t.parent; up != null; up = up.parent)
        {
            line = "  " + line;
        }
        var sprite = t.GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            line += " sprite " + sprite.sprite.name + " order " + sprite.sortingOrder;
        }
        var text = t.GetComponent<Text>();
        if (text != null)
        {
            line += " text " + text.text;
        }
        // Each source that still reports playing adds its clip name.
        foreach (var source in t.gameObject.GetComponents<AudioSource>().Where(s => s.isPlaying))
        {
            line += " playing " + source.clip.name;
        }
        return line;
    }
}
