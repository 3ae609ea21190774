// The host side of the engine stand-in: loads the scene and turns typed commands into frames, taps, keys and
// button presses; prints what the screen shows.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const string Help = "run N | tap | key NAME | press Component.method [arg] | click PATH | screen | quit";
    static int reported;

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

    public static string Command(string line)
    {
        string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return "";
        string arg = w.Length > 1 ? w[1].Trim() : null;
        try
        {
            switch (w[0])
            {
                case "run":
                    if (!int.TryParse(arg, out int n) || n < 0)
                        return "run takes a number of frames\n";
                    Engine.Run(n);
                    return News();
                case "tap":
                    Input.SetTouch(new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2));
                    Engine.Frame();
                    return News();
                case "key":
                    if (!Enum.TryParse(arg, out KeyCode key))
                        return "no such key: " + arg + "\n";
                    Input.SetKeyDown(key);
                    Engine.Frame();
                    return News();
                case "press":
                    return Press(arg);
                case "click":
                    GameObject go = arg == null ? null : Find(arg);
                    Button b = go == null ? null : go.GetComponents<Button>().FirstOrDefault();
                    if (b == null)
                        return "no button at " + arg + "\n";
                    b.onClick.Invoke();
                    Engine.Frame();
                    return News();
                case "screen":
                    return Screen() + News();
                case "quit":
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
        string[] p = (arg ?? "").Split(' ', 2);
        int dot = p[0].IndexOf('.');
        if (dot < 1)
            return "press takes Component.method [argument]\n";
        string type = p[0].Substring(0, dot), method = p[0].Substring(dot + 1);
        MonoBehaviour target = Engine.Roots.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true))
            .Where(c => c.GetType().Name == type).OrderBy(c => !c.gameObject.activeInHierarchy).FirstOrDefault();
        if (target == null)
            return "no component " + type + " in the scene\n";
        MethodInfo m = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (p.Length > 1 ? 1 : 0));
        if (m == null)
            return type + " has no public method " + method + (p.Length > 1 ? " with one argument" : "") + "\n";
        object[] args = null;
        if (p.Length > 1)
        {
            Type pt = m.GetParameters()[0].ParameterType;
            args = new[] { pt.IsEnum ? Enum.Parse(pt, p[1]) : Convert.ChangeType(p[1], pt) };
        }
        m.Invoke(target, args);
        Engine.Frame();
        return News();
    }

    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        Transform t = Engine.Roots.Where(r => r.name == parts[0]).Select(r => r.transform).FirstOrDefault();
        for (int i = 1; t != null && i < parts.Length; i++)
            t = t.Cast<Transform>().FirstOrDefault(c => c.name == parts[i]);
        return t == null ? null : t.gameObject;
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    static bool Shown(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            CanvasGroup cg = t.GetComponents<CanvasGroup>().FirstOrDefault();
            if (cg != null && cg.alpha <= 0)
                return false;
        }
        return true;
    }

    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject r in Engine.Roots.ToList())
            foreach (Transform t in r.GetComponentsInChildren<Transform>())
            {
                if (!Shown(t))
                    continue;
                if (t.GetComponents<CanvasGroup>().Any())
                    sb.Append("panel ").Append(PathOf(t)).Append('\n');
                foreach (Text txt in t.GetComponents<Text>())
                    if (txt.enabled && !string.IsNullOrEmpty(txt.text))
                        sb.Append("text ").Append(PathOf(t)).Append(": ").Append(txt.text.Replace("\n", " | ")).Append('\n');
            }
        return sb.ToString();
    }

    // what happened since the last command: sounds, toasts, analytics, errors
    static string News()
    {
        StringBuilder sb = new StringBuilder();
        for (; reported < Engine.reports.Count; reported++)
            sb.Append(Engine.reports[reported]).Append('\n');
        foreach (string e in Engine.errors)
            sb.Append("error: ").Append(e).Append('\n');
        Engine.errors.Clear();
        return sb.ToString();
    }
}
