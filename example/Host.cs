// Does the host's part that Unity and the scene files would do: makes the scenes "start" and "run" and
// their prefabs, runs the frames, takes one typed command a line and prints the screen as text.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game as text on the stub engine. Main resets the engine with a PlayerPrefs file and a
/// seed from the tick count, and can take the screen height from its first argument. It then calls
/// Setup, which builds the prefabs, registers the two scene builders and runs frames until "start"
/// is up. After that it reads one command a line and passes it to Do, which sets Input and runs
/// frames until no scene load is pending. After Setup and after each command it prints Show's
/// snapshot. Tests use the same Do and Show, so commands behave alike in both.
/// </summary>
public static class Host
{
    public static void Main(string[] args)
    {
        Engine.Reset("PlayerPrefs.json", Environment.TickCount);
        // This must come after Engine.Reset, which sets the height back to 1920. int.Parse throws
        // if the argument is not a whole number.
        if (args.Length > 0) Screen.height = int.Parse(args[0]);
        Setup();
        Console.Write(Show());
        string line;
        // The loop stops at end of input, or once something has called Application.Quit. The flag
        // is checked before the next line is read.
        while (!Application.quitAsked && (line = Console.ReadLine()) != null)
        {
            Do(line);
            Console.Write(Show());
        }
    }

    // Makes the prefabs and the scenes' contents, then loads "start".
    public static void Setup()
    {
        // Prefabs are first made as ordinary scene objects so that SetParent can link their
        // children. MakePrefab below then takes each one and its children out of Engine.objects,
        // so they neither run nor show until copied.
        GameObject helpPanel = Make("helpPanel", null, typeof(Text));
        GameObject paihangPanel = Make("paihangPanel", null);
        // Four ranking texts under paihangPanel, each named by one of the mode strings.
        foreach (string mode in new[] { "简单休闲", "困难修仙", "简单修仙", "困难休闲" }) Make(mode, paihangPanel, typeof(Text));
        GameObject energy = Make("energy", null, typeof(Text));
        // Box tags the object and gives it a square collider. Enemies and apples get 0.4, walls
        // 0.5.
        GameObject enemy = Box(Make("enemy", null, typeof(enemyMove), typeof(Rigidbody2D), typeof(BoxCollider2D)), "enemy", 0.4f);
        GameObject apple = Box(Make("apple", null, typeof(appleAction), typeof(BoxCollider2D)), "apple", 0.4f);
        GameObject wall = Box(Make("wall", null, typeof(BoxCollider2D)), "wall", 0.5f);
        GameObject gameOverPanel = Make("gameOverPanel", null);
        foreach (string text in new[] { "scoreTxt", "moshiTxt", "newRecord", "noteTxt" }) Make(text, gameOverPanel, typeof(Text));
        Make("returnBth", gameOverPanel, typeof(Button), typeof(returnBth));
        Make("againBth", gameOverPanel, typeof(Button), typeof(ClickHandler));
        // The lambdas below still hold these references after removal, and the playerMove fields
        // are later set from them.
        foreach (GameObject prefab in new[] { helpPanel, paihangPanel, energy, enemy, apple, wall, gameOverPanel }) Engine.MakePrefab(prefab);

        // A scene builder runs inside Engine.Step, at the end of the frame that asked for the load
        // and after all objects not kept are dropped. The objects it makes get Start on the next
        // Step.
        Engine.scenes["start"] = () =>
        {
            Make("dataObject", null, typeof(dataSave));
            GameObject canvas = Make("Canvas", null);
            GameObject startBth = Make("startBth", canvas, typeof(Button), typeof(onClick));
            // Of the menu buttons, only startBth gets a click listener here.
            startBth.GetComponent<Button>().onClick.AddListener(startBth.GetComponent<onClick>().on_button_click);
            Make("easyBth", canvas, typeof(Button), typeof(easyBth));
            Make("hardBth", canvas, typeof(Button), typeof(hardBth));
            Make("helpBth", canvas, typeof(Button), typeof(helpBth)).GetComponent<helpBth>().helpPanel = helpPanel;
            Make("paihangBth", canvas, typeof(Button), typeof(paihangBth)).GetComponent<paihangBth>().paihangPanel = paihangPanel;
            Make("exitBth", canvas, typeof(Button), typeof(exitBth));
            // The new Toggle is off, so setting it on fires onValueChanged. This happens before
            // any Start has run, so only listeners added by then hear it.
            Make("isSlowToggle", canvas, typeof(Toggle), typeof(isSlowToggle)).GetComponent<Toggle>().isOn = true;
        };
        Engine.scenes["run"] = () =>
        {
            // Camera.main finds the camera by this tag.
            Make("Main Camera", null, typeof(Camera)).tag = "MainCamera";
            GameObject canvas = Make("Canvas", null);
            Make("EnergyPanel", canvas);
            Make("TimePanel", canvas, typeof(Text));
            Make("ScorePanel", canvas, typeof(Text));
            GameObject player = Box(Make("player", null, typeof(playerMove), typeof(Rigidbody2D), typeof(BoxCollider2D)), "Untagged", 0.4f);
            player.transform.position = new Vector3(0, -3, 0);
            // Four fixed walls. Their inner faces are at x = ±2.85, y = -5.05 and y = 4.65. With
            // the player's 0.4 box, its centre is held inside x ±2.65 and y from -4.85 to 4.45,
            // e.g. -5.55 + 0.5 + 0.2 = -4.85 at the bottom.
            Border(-3.35f, 0, 1, 12);
            Border(3.35f, 0, 1, 12);
            Border(0, -5.55f, 8, 1);
            Border(0, 5.15f, 8, 1);
            // The prefab fields are filled before playerMove.Start runs on the next frame.
            playerMove move = player.GetComponent<playerMove>();
            move.Energy = energy;
            move.enemy = enemy;
            move.apple = apple;
            move.wall = wall;
            move.gameOverPanel = gameOverPanel;
        };
        // LoadScene only records the name. The first Step, which has no objects, builds "start"
        // and returns true. The next Step starts its behaviours and ends the loop unless they load
        // another scene.
        SceneManager.LoadScene("start");
        while (Engine.Step()) { }
    }

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject obj = new GameObject(name);
        if (parent != null) obj.transform.SetParent(parent.transform);
        foreach (Type component in components) obj.AddComponent(component);
        return obj;
    }

    /// <summary>
    /// The object must already have a BoxCollider2D.
    /// </summary>
    static GameObject Box(GameObject obj, string tag, float size)
    {
        obj.tag = tag;
        obj.GetComponent<BoxCollider2D>().size = new Vector2(size, size);
        return obj;
    }

    // A wall along an edge of the field, where the jump's clamp ends; it keeps the player and the enemies inside.
    static void Border(float x, float y, float width, float height)
    {
        // Tagged "wall" like the wall prefab, but its name does not end in "(Clone)". The tests
        // use that to tell the edges from copies.
        GameObject border = Make("border", null, typeof(BoxCollider2D));
        border.tag = "wall";
        border.transform.position = new Vector3(x, y, 0);
        border.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    // One frame with a single touch.
    static void Touch(TouchPhase phase, float x, float y)
    {
        // Replaces all touches with this single one for exactly one frame.
        Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
        Engine.Step();
    }

    /// <summary>
    /// click NAME, toggle NAME, wait SECONDS, key left|right|up|down|none, space, tap, swipe left|right|up|down.
    /// Each runs its frames, then one more, and another when a scene was loaded, so that it has started.
    /// </summary>
    public static void Do(string command)
    {
        // At most two parts, so the argument may hold spaces, as in an object name.
        string[] words = command.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        // The direction word gives a unit step, e.g. "right" gives (1, 0) and "down" gives (0,
        // -1). Any other argument, "none" included, gives (0, 0).
        int x = arg == "left" ? -1 : arg == "right" ? 1 : 0, y = arg == "down" ? -1 : arg == "up" ? 1 : 0;
        switch (words[0])
        {
            case "click":
                // The listeners run at once. No frame passes until the steps after the switch.
                GameObject.Find(arg).GetComponent<Button>().onClick.Invoke();
                break;
            case "toggle":
                Toggle toggle = GameObject.Find(arg).GetComponent<Toggle>();
                toggle.isOn = !toggle.isOn;
                break;
            case "wait":
                // Starts at 1 because the final loop adds at least one more frame. "wait 1" at
                // 0.02 s rounds to 50: 49 frames here plus 1 = 50. The number is parsed with the
                // invariant culture, so "3.1" reads the same everywhere.
                for (int i = 1; i < Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Time.deltaTime); i++) Engine.Step();
                break;
            case "key":
                // The axes stay held across later commands until another "key" changes them.
                Input.horizontal = x;
                Input.vertical = y;
                break;
            case "space":
                // The key counts as pressed for this one frame only, and is cleared before the
                // closing frame.
                Input.keyDown = KeyCode.Space;
                Engine.Step();
                Input.keyDown = KeyCode.None;
                break;
            case "tap":
                Touch(TouchPhase.Began, 0, 0);
                Touch(TouchPhase.Ended, 0, 0);
                break;
            case "swipe":
                // A swipe spans three frames: it begins at (0, 0), then moves and ends 100 pixels
                // along the direction. "swipe left", for example, ends at (-100, 0).
                Touch(TouchPhase.Began, 0, 0);
                Touch(TouchPhase.Moved, x * 100, y * 100);
                Touch(TouchPhase.Ended, x * 100, y * 100);
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                // Returns before any frame runs, so an unknown command does not advance time.
                return;
        }
        // Clears the touches so the last one is not seen again by the closing frames.
        Input.touches = new Touch[0];
        // Always runs at least one frame, and keeps going while a frame ended by loading a scene.
        // That way the new scene's objects have started before Do returns.
        while (Engine.Step()) { }
    }

    // The screen as text: the scene, each Text with its text, each button and toggle, each box and the camera.
    public static string Show()
    {
        StringBuilder screen = new StringBuilder("== scene " + Engine.sceneName + "\n");
        // Objects are listed in creation order. Prefabs are left out because MakePrefab took them
        // out of the list.
        foreach (GameObject obj in Engine.objects)
        {
            Text text = obj.GetComponent<Text>();
            // Trailing newlines are dropped and inner ones shown as " | ", so "a\nb\n" prints as
            // "a | b".
            if (text != null) screen.Append("text " + obj.name + ": " + text.text.TrimEnd('\n').Replace("\n", " | ") + "\n");
            if (obj.GetComponent<Button>() != null) screen.Append("button " + obj.name + "\n");
            Toggle toggle = obj.GetComponent<Toggle>();
            if (toggle != null) screen.Append("toggle " + obj.name + (toggle.isOn ? " on" : " off") + "\n");
            Vector3 at = obj.transform.position;
            // The invariant format keeps the decimal point a dot, with two places.
            if (obj.GetComponent<BoxCollider2D>() != null) screen.Append(FormattableString.Invariant($"box {obj.name} ({at.x:F2}, {at.y:F2})\n"));
            Camera camera = obj.GetComponent<Camera>();
            if (camera != null) screen.Append(FormattableString.Invariant($"camera size {camera.orthographicSize:F2}\n"));
        }
        return screen.ToString();
    }
}
