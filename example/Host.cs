// Does the host's part that Unity and the scene files would do: makes the scenes "start" and "run" and
// their prefabs, runs the frames, takes one typed command a line and prints the screen as text.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static void Main(string[] args)
    {
        Engine.Reset("PlayerPrefs.json", Environment.TickCount);
        if (args.Length > 0) Screen.height = int.Parse(args[0]);
        Setup();
        Console.Write(Show());
        string line;
        while (!Application.quitAsked && (line = Console.ReadLine()) != null)
        {
            Do(line);
            Console.Write(Show());
        }
    }

    // Makes the prefabs and the scenes' contents, then loads "start".
    public static void Setup()
    {
        GameObject helpPanel = Make("helpPanel", null, typeof(Text));
        GameObject paihangPanel = Make("paihangPanel", null);
        foreach (string mode in new[] { "简单休闲", "困难修仙", "简单修仙", "困难休闲" }) Make(mode, paihangPanel, typeof(Text));
        Engine.MakePrefab(helpPanel);
        Engine.MakePrefab(paihangPanel);

        Engine.scenes["start"] = () =>
        {
            Make("dataObject", null, typeof(dataSave));
            GameObject canvas = Make("Canvas", null);
            GameObject startBth = Make("startBth", canvas, typeof(Button), typeof(onClick));
            startBth.GetComponent<Button>().onClick.AddListener(startBth.GetComponent<onClick>().on_button_click);
            Make("easyBth", canvas, typeof(Button), typeof(easyBth));
            Make("hardBth", canvas, typeof(Button), typeof(hardBth));
            Make("helpBth", canvas, typeof(Button), typeof(helpBth)).GetComponent<helpBth>().helpPanel = helpPanel;
            Make("paihangBth", canvas, typeof(Button), typeof(paihangBth)).GetComponent<paihangBth>().paihangPanel = paihangPanel;
            Make("exitBth", canvas, typeof(Button), typeof(exitBth));
            Make("isSlowToggle", canvas, typeof(Toggle), typeof(isSlowToggle)).GetComponent<Toggle>().isOn = true;
        };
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
    /// click NAME, toggle NAME, wait SECONDS, key left|right|up|down|none, space, tap, swipe left|right|up|down.
    /// Each runs its frames, then one more, and another when a scene was loaded, so that it has started.
    /// </summary>
    public static void Do(string command)
    {
        string[] words = command.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
                GameObject.Find(arg).GetComponent<Button>().onClick.Invoke();
                break;
            case "toggle":
                Toggle toggle = GameObject.Find(arg).GetComponent<Toggle>();
                toggle.isOn = !toggle.isOn;
                break;
            case "wait":
                for (int i = 1; i < Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Time.deltaTime); i++) Engine.Step();
                break;
            default:
                Console.WriteLine("unknown command: " + command);
                return;
        }
        while (Engine.Step()) { }
    }

    // The screen as text: the scene, each Text with its text, each button and toggle.
    public static string Show()
    {
        StringBuilder screen = new StringBuilder("== scene " + Engine.sceneName + "\n");
        foreach (GameObject obj in Engine.objects)
        {
            Text text = obj.GetComponent<Text>();
            if (text != null) screen.Append("text " + obj.name + ": " + text.text.TrimEnd('\n').Replace("\n", " | ") + "\n");
            if (obj.GetComponent<Button>() != null) screen.Append("button " + obj.name + "\n");
            Toggle toggle = obj.GetComponent<Toggle>();
            if (toggle != null) screen.Append("toggle " + obj.name + (toggle.isOn ? " on" : " off") + "\n");
        }
        return screen.ToString();
    }
}
