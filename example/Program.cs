// The start: registers the game's scenes, loads build index 0, then plays the game from commands read
// one a line from standard input. Each command prints what it did and the log lines it led to; at the
// end of input the screen is printed. Commands: see the README.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Every command runs inside Do, and Report prints its result; the input loop ends only at end of
/// input, and Main then returns 0 whatever the commands did.
/// </summary>
public static class Program
{
    /// <summary>
    /// Index of the next unprinted entry of StandIn.Log; Report moves it forward, so each log line
    /// is printed once, under the command that led to it.
    /// </summary>
    static int logged; // log lines already printed

    public static int Main()
    {
        // Both the default and the current thread culture are set to invariant, so "1.5" parses in
        // F and Vector2 prints with a dot on any machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        SceneManager.LoadScene(0);
        StandIn.Frame(); // the load takes effect at the end of the frame
        Report("started: loaded scene 0");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without an echo, so an input
            // script can carry notes.
            if (line == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            string said;
            // Any exception from a command becomes one "failed: Type: message" result and the loop
            // goes on. Examples are a missing argument (IndexOutOfRange), a bad number
            // (FormatException) or an unknown name from Find. Report still prints the log lines
            // the command wrote before it threw.
            try
            {
                said = Do(line);
            }
            catch (Exception e)
            {
                said = "failed: " + e.GetType().Name + ": " + e.Message;
            }
            Report(said);
        }
        Console.WriteLine("> (end of input)");
        Show();
        return 0;
    }

    // Prints a result and the new log lines, indented.
    static void Report(string said)
    {
        if (said != null) Console.WriteLine(said);
        // A null result, as "show" returns, prints only the new log lines.
        for (; logged < StandIn.Log.Count; logged++) Console.WriteLine("    " + StandIn.Log[logged]);
    }

    static string Do(string line)
    {
        // The line is trimmed and non-empty here, so a[0] always exists; rest keeps the inner
        // spaces, so a name such as "Main Camera" reaches Find whole.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = line.Substring(a[0].Length).Trim();
        switch (a[0])
        {
            case "run":
                StandIn.Run(F(a, 1));
                return "ran " + F(a, 1) + " s";
            case "click":
                // onClick is invoked directly, with no pointer input and no frame run.
                var button = Find(rest).GetComponent<Button>();
                if (button == null) return rest + " has no Button";
                button.onClick.Invoke();
                return "clicked " + rest;
            case "tap":
                Vector2 at = new Vector2(F(a, 1), F(a, 2));
                // Press, move and release each end with a Frame, so each step falls in its own
                // frame.
                StandIn.Press(at);
                StandIn.Frame();
                StandIn.Release(at);
                StandIn.Frame();
                return "tapped " + at;
            case "swipe":
                Vector2 from = new Vector2(F(a, 1), F(a, 2)), to = new Vector2(F(a, 3), F(a, 4));
                StandIn.Press(from);
                StandIn.Frame();
                StandIn.Move(to);
                StandIn.Frame();
                StandIn.Release(to);
                StandIn.Frame();
                return "swiped " + from + " to " + to;
            case "drag":
                if (!ManagerUI.instance) return "no UI to drag";
                // The pointer moves right by the given amount from where it is now, so "drag 200"
                // with the mouse at (100, 50) moves it to (300, 50). After one frame, StartDrag
                // and EndDrag run back to back on the UI root's ManagerUISettings.
                Vector3 mouse = Input.mousePosition;
                StandIn.Move(new Vector2(mouse.x + F(a, 1), mouse.y));
                StandIn.Frame();
                var settings = ManagerUI.instance.GetComponent<ManagerUISettings>();
                settings.StartDrag();
                settings.EndDrag();
                return "dragged " + F(a, 1);
            case "key":
                if (rest != "escape") return "unknown key: " + rest + " (only escape)";
                StandIn.Key(KeyCode.Escape);
                StandIn.Frame();
                return "pressed escape";
            case "trigger":
            case "collide":
            case "separate":
                // A receives the event and B supplies the collider. trigger takes a Collider2D
                // first and falls back to a 3D Collider. collide and separate need a Collider2D,
                // and collide also passes B's world position.
                if (a.Length != 3) return "usage: " + a[0] + " A B";
                GameObject target = Find(a[1]), other = Find(a[2]);
                var c2 = other.GetComponent<Collider2D>();
                if (a[0] == "trigger")
                {
                    Component col = c2 != null ? c2 : other.GetComponent<Collider>();
                    if (col == null) return a[2] + " has no collider";
                    StandIn.Trigger(target, col);
                }
                else if (c2 == null) return a[2] + " has no Collider2D";
                else if (a[0] == "collide") StandIn.Collide(target, c2, other.transform.position);
                else StandIn.Separate(target, c2);
                return a[0] + ": " + a[1] + " and " + a[2];
            case "gui":
                StandIn.ClickGui(rest);
                StandIn.Frame();
                // The result depends on whether that label is in GuiLabels after the frame.
                return StandIn.GuiLabels.Contains(rest) ? "clicked OnGUI button " + rest : "no OnGUI button " + rest;
            case "offline":
            case "online":
                // Only the flag changes; no frame is run.
                StandIn.InternetReachable = a[0] == "online";
                return "the phone is " + a[0];
            case "install":
                StandIn.InstalledPackages.Add(rest);
                return "installed " + rest;
            case "pause":
            case "resume":
                // pause passes true and resume passes false, then one frame runs so the change is
                // seen.
                StandIn.Pause(a[0] == "pause");
                StandIn.Frame();
                return a[0] == "pause" ? "the app is in the background" : "the app is back in front";
            case "show":
                Show();
                return null;
            default:
                return "unknown command: " + a[0];
        }
    }

    /// <summary>
    /// Parses argument i as an invariant float, so "tap 1.5 2" gives (1.5, 2). It throws if the
    /// argument is missing or not a number.
    /// </summary>
    static float F(string[] a, int i) => float.Parse(a[i], CultureInfo.InvariantCulture);

    /// <summary>
    /// GameObject.Find sees only active objects, so hidden panels and templates can't be named. A
    /// miss throws, so the command reports "failed" and does not go on with null.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);

    // The screen: scenes, state, scores, the active panels and buttons with their texts, OnGUI labels.
    static void Show()
    {
        int mode = DataPreferance.getGameModeID();
        var scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i)).ToList();
        Console.WriteLine("scenes: " + string.Join(", ", scenes.Select(s => s.name)));
        Console.WriteLine($"state: {DataPreferance.currentGameState}, mode {mode}");
        Console.WriteLine($"score: {ManagerUIScore.currentScore}, best: {DataPreferance.getBestScore(mode)}, coins: {DataPreferance.getAvailableTotalCoin()}");
        var roots = new List<GameObject>();
        foreach (var s in scenes)
        {
            // The same list is filled for each scene in turn.
            s.GetRootGameObjects(roots);
            foreach (var root in roots) List(root, 0);
        }
        Console.WriteLine("gui: " + string.Join(" | ", StandIn.GuiLabels).Replace("\n", " / "));
    }

    /// <summary>
    /// The name test is case-sensitive: "panelGameOver" is listed but "PanelHolder" is not.
    /// </summary>
    static bool Listed(GameObject go) => go.GetComponent<Button>() != null || go.name.StartsWith("panel");

    static void List(GameObject go, int depth)
    {
        // An inactive object hides its whole subtree, listed or not.
        if (!go.activeSelf) return;
        if (Listed(go))
        {
            var texts = new List<string>();
            Texts(go, texts);
            // depth++ is a post-increment: this object is indented with the old depth and its
            // children with the new one. An unlisted wrapper adds no indent, so the UI root's
            // panelGameOver prints at 2 spaces and btnGOverReplay, under the unlisted PanelHolder,
            // at 4.
            Console.WriteLine(new string(' ', 2 + 2 * depth++) + go.name + (texts.Count > 0 ? ": " + string.Join(" | ", texts) : ""));
        }
        foreach (Transform child in go.transform) List(child.gameObject, depth);
    }

    // The texts on an object and under it, leaving out those of the panels and buttons inside it.
    static void Texts(GameObject go, List<string> texts)
    {
        // Gathers texts depth first, so btnPlay shows "PLAY" from its child Text. It descends only
        // through active children that are not listed themselves, since those print their own
        // line. go's own activeSelf is checked by the caller, List.
        var text = go.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text)) texts.Add(text.text);
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf && !Listed(child.gameObject)) Texts(child.gameObject, texts);
    }
}
