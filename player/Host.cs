// The host side of the engine stand-in: loads the scene and turns typed commands into frames, taps, keys and
// button presses; prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const string Help = "run N | tap | key NAME | background | press Component.method [arg] | click PATH[#n] | screen | quit";
    /// <summary>
    /// Index into Engine.reports of the first entry News has not printed yet; Start sets it back to
    /// 0 after Engine.Reset and the scene load.
    /// </summary>
    static int reported;

    /// <summary>
    /// Steps run in order: the engine is reset before its paths are set, the save folder exists
    /// before any script runs, and the server starts first because its address is handed to
    /// Scene.Build through the load callback.
    /// </summary>
    public static void Start(string dataDir)
    {
        Engine.Reset();
        Application.persistentDataPath = Path.GetFullPath(dataDir);
        Directory.CreateDirectory(Application.persistentDataPath);
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        string url = GameServer.Start(0);
        Engine.LoadScene(() => Scene.Build(url));
        reported = 0;
    }

    public static void Stop()
    {
        GameServer.Stop();
    }

    /// <summary>
    /// Returns the text to print for one typed line; it is empty only for a blank line and
    /// otherwise ends in a newline. Any exception becomes an "error:" line followed by pending
    /// news, so reports made before the throw still show.
    /// </summary>
    public static string Command(string line)
    {
        // At most two parts, so "press Foo.bar a b" gives "press" and "Foo.bar a b"; the rest
        // keeps inner spaces and is trimmed below because "run  5" leaves a leading space.
        string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return "";
        string arg = w.Length > 1 ? w[1].Trim() : null;
        try
        {
            switch (w[0])
            {
                case "run":
                    // A missing argument is null, which TryParse rejects; "run 0" advances nothing
                    // and only prints news.
                    if (!int.TryParse(arg, out int n) || n < 0)
                        return "run takes a number of frames\n";
                    Engine.Run(n);
                    return News();
                case "tap":
                    // The touch lands at the screen centre (integer halves), then one frame lets
                    // the game read it.
                    Input.SetTouch(new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2));
                    Engine.Frame();
                    return News();
                case "key":
                    // The name must match a KeyCode member's case exactly, since this overload of
                    // TryParse is case-sensitive.
                    if (!Enum.TryParse(arg, out KeyCode key))
                        return "no such key: " + arg + "\n";
                    Input.SetKeyDown(key);
                    Engine.Frame();
                    return News();
                case "background":
                    // the app sent to the background and back: the engine tells every behaviour, a frame each
                    Engine.Broadcast("OnApplicationPause", true);
                    Engine.Frame();
                    Engine.Broadcast("OnApplicationPause", false);
                    Engine.Frame();
                    return News();
                case "press":
                    return Press(arg);
                case "click":
                    GameObject go = arg == null ? null : Find(arg);
                    Button b = go == null ? null : go.GetComponents<Button>().FirstOrDefault();
                    if (b == null)
                        return "no button at " + arg + "\n";
                    // Off gives the reason a real click would not arrive, or null when the button
                    // would take it.
                    string off = Off(b);
                    if (off != null)
                        return "the button at " + arg + " is " + off + ": no click\n";
                    // The listeners are called directly, then one frame runs so their effects are
                    // reported.
                    b.onClick.Invoke();
                    Engine.Frame();
                    return News();
                case "screen":
                    return Screen() + News();
                case "quit":
                    // Program's read loop checks this flag and stops before reading another line.
                    Engine.quit = true;
                    return "bye\n";
            }
            return "unknown command: " + w[0] + " (" + Help + ")\n";
        }
        catch (Exception e)
        {
            return "error: " + e.Message + "\n" + News();
        }
    }

    // a button in the scene calls a public method of a component by name, as the engine's click listeners do
    static string Press(string arg)
    {
        // Example: "GameController.setSpeed 3" gives "GameController.setSpeed" and "3"; dot < 1
        // rejects names with no dot or one that starts with a dot.
        string[] p = (arg ?? "").Split(' ', 2);
        int dot = p[0].IndexOf('.');
        if (dot < 1)
            return "press takes Component.method [argument]\n";
        string type = p[0].Substring(0, dot), method = p[0].Substring(dot + 1);
        // Matches by simple type name, inactive objects included; OrderBy puts active objects
        // first (false sorts before true) and keeps scene order among equals.
        MonoBehaviour target = All<MonoBehaviour>(true)
            .Where(c => c.GetType().Name == type).OrderBy(c => !c.gameObject.activeInHierarchy).FirstOrDefault();
        if (target == null)
            return "no component " + type + " in the scene\n";
        // Takes the first public instance method, inherited ones included, with the right name and
        // with one parameter when an argument was typed, none otherwise.
        MethodInfo m = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (p.Length > 1 ? 1 : 0));
        if (m == null)
            return type + " has no public method " + method + (p.Length > 1 ? " with one argument" : "") + "\n";
        object[] args = null;
        if (p.Length > 1)
        {
            Type pt = m.GetParameters()[0].ParameterType;
            // Enums parse by member name or number; other types go through Convert.ChangeType, and
            // a failed conversion throws and is reported by Command.
            args = new[] { pt.IsEnum ? Enum.Parse(pt, p[1]) : Convert.ChangeType(p[1], pt) };
        }
        m.Invoke(target, args);
        Engine.Frame();
        return News();
    }

    // every T in the scene, depth first from each root
    public static IEnumerable<T> All<T>(bool includeInactive = false) where T : Component
    {
        // GetComponentsInChildren includes the root itself, so each root's own components come
        // first.
        return Engine.Roots.SelectMany(r => r.GetComponentsInChildren<T>(includeInactive));
    }

    // a path of names from a root; NAME#n picks the n-th (from 1) of the children of that name
    public static GameObject Find(string path)
    {
        Transform t = null;
        foreach (string part in path.Split('/'))
        {
            string name = part;
            int hash = part.LastIndexOf('#'), n;
            if (hash > 0 && int.TryParse(part.Substring(hash + 1), out n))
                name = part.Substring(0, hash);
            else
                n = 1;
            t = Siblings(t).Where(c => c.name == name).Skip(n - 1).FirstOrDefault();
            if (t == null)
                return null;
        }
        return t.gameObject;
    }

    static IEnumerable<Transform> Siblings(Transform parent)
    {
        // A null parent means the level of the scene roots; otherwise enumerating a Transform
        // yields its direct children.
        return parent == null ? Engine.Roots.Select(r => r.transform) : parent.Cast<Transform>();
    }

    /// <summary>
    /// The inverse of Find: "#k" is added only where siblings share the name, so Find(PathOf(t))
    /// leads back to t.
    /// </summary>
    static string PathOf(Transform t)
    {
        List<Transform> same = Siblings(t.parent).Where(c => c.name == t.name).ToList();
        string part = same.Count > 1 ? t.name + "#" + (same.IndexOf(t) + 1) : t.name;
        return t.parent == null ? part : PathOf(t.parent) + "/" + part;
    }

    static IEnumerable<CanvasGroup> Groups(Transform t)
    {
        // Walks from t itself up to its root, yielding each CanvasGroup on the way, nearest first.
        for (; t != null; t = t.parent)
            foreach (CanvasGroup cg in t.GetComponents<CanvasGroup>())
                yield return cg;
    }

    static bool Shown(Transform t)
    {
        // A zero alpha on any group on the way up hides everything beneath it; with no groups the
        // object counts as shown.
        return Groups(t).All(cg => cg.alpha > 0);
    }

    // the engine delivers no click to a button that is off, hidden or not interactable
    static string Off(Button b)
    {
        // The order of the checks picks the reason: inactive before hidden before not
        // interactable.
        return !b.gameObject.activeInHierarchy || !b.enabled ? "inactive" : !Shown(b.transform) ? "hidden"
            : !b.interactable || Groups(b.transform).Any(g => !g.interactable) ? "not interactable" : null;
    }

    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        // Without includeInactive, inactive objects and their children are left out of the
        // listing.
        foreach (GameObject r in Engine.Roots.ToList())
            foreach (Transform t in r.GetComponentsInChildren<Transform>())
            {
                if (!Shown(t))
                    continue;
                // Any object carrying a CanvasGroup is listed as a panel.
                if (t.GetComponents<CanvasGroup>().Any())
                    sb.Append("panel ").Append(PathOf(t)).Append('\n');
                foreach (Button btn in t.GetComponents<Button>())
                    if (Off(btn) == null)
                        sb.Append("button ").Append(PathOf(t)).Append('\n');
                foreach (Text txt in t.GetComponents<Text>())
                    if (txt.enabled && !string.IsNullOrEmpty(txt.text))
                        sb.Append("text ").Append(PathOf(t)).Append(": ").Append(txt.text.Replace("\n", " | ")).Append('\n');
            }
        return sb.Append(Field()).ToString();
    }

    // during a run: the hero's colour and what lies ahead within the view's width, nearest first, with the
    // distance ahead (from..to), the height (y from..to) and the colour number as the game counts it (9: a neutral wall)
    static string Field()
    {
        // GetComponents: a look-up that adds nothing to what it reads
        GameController gc = Engine.Roots.SelectMany(r => r.GetComponents<GameController>()).FirstOrDefault();
        // Empty outside a run: no hero, the idle screen, or after game over.
        if (gc == null || gc.Hero == null || gc.isIdleGame || gc.isGameOver)
            return "";
        Transform hero = gc.Hero.transform;
        Camera cam = Camera.main;
        // view is the world width of the screen, measured as the world x of its right edge minus
        // that of its left edge.
        float x = hero.position.x, view = cam.ScreenToWorldPoint(new Vector3(UnityEngine.Screen.width, 0, 0)).x - cam.ScreenToWorldPoint(Vector3.zero).x;
        var seen = new List<(Bounds b, string what)>();
        // Only the first 2D collider of an object is used, through its world bounds; objects
        // without a collider are left out.
        void see(Component c, string what) { foreach (Collider2D box in c.GetComponents<Collider2D>().Take(1)) seen.Add((box.bounds, what)); }
        foreach (ColorsController cc in All<ColorsController>())
            foreach (Transform ball in cc.transform)
                if (ball.gameObject.activeInHierarchy && cc.getTypeColor(ball) >= 0)
                    see(ball, "ball colour " + cc.getTypeColor(ball));
        foreach (WallBlock wb in All<WallBlock>())
            see(wb, "wall colour " + wb.type_color);
        foreach (TeleportController tc in All<TeleportController>())
            see(tc, tc.isEntry ? "teleport colour " + tc.type_color : "teleport exit");
        foreach (Collider2D lava in All<Collider2D>().Where(c => c.CompareTag("Lava")))
            see(lava, "lava gap");
        foreach (ScoreColorBonusJump coin in All<ScoreColorBonusJump>())
            see(coin, "coin " + coin.coins);
        StringBuilder sb = new StringBuilder();
        sb.Append("hero colour ").Append(gc.Hero.GetComponents<HeroController>()[0].currentTypeColor).Append(" y ").Append(F(hero.position.y)).Append('\n');
        // Keeps bounds that overlap [x, x + view], so something the hero is passing through still
        // shows. Example: hero x -10, box from -9 to -8 prints "ahead 1.0..2.0".
        foreach (var (b, what) in seen.Where(s => s.b.max.x > x && s.b.min.x < x + view).OrderBy(s => s.b.min.x).ThenBy(s => s.b.min.y))
            sb.Append("ahead ").Append(F(b.min.x - x)).Append("..").Append(F(b.max.x - x)).Append(' ').Append(what).Append(" y ").Append(F(b.min.y)).Append("..").Append(F(b.max.y)).Append('\n');
        return sb.ToString();
    }

    static string F(float v)
    {
        // The invariant culture always prints a '.' decimal point and one decimal place.
        return v.ToString("0.0", CultureInfo.InvariantCulture);
    }

    // what happened since the last command: sounds, animations, toasts, analytics, errors; a line repeated in a row
    // once, with its count
    static string News()
    {
        StringBuilder sb = new StringBuilder();
        // Runs of equal reports fold into one line: [a, a, b] gives "a (x2)" and "b". The inner
        // loop stops on the last copy of a run, and the outer increment moves past it.
        for (; reported < Engine.reports.Count; reported++)
        {
            int n = 1;
            for (; reported + 1 < Engine.reports.Count && Engine.reports[reported + 1] == Engine.reports[reported]; reported++)
                n++;
            sb.Append(Engine.reports[reported]).Append(n > 1 ? " (x" + n + ")" : "").Append('\n');
        }
        // Errors are printed once and then cleared, whereas reports stay in the list and are
        // tracked by the index.
        foreach (string e in Engine.errors)
            sb.Append("error: ").Append(e).Append('\n');
        Engine.errors.Clear();
        return sb.ToString();
    }
}
