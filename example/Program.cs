// The start: does Unity's part for the game's scripts. It registers the scenes and prefabs that the
// game loads, loads the Menu scene, runs the player loop and reads typed lines as the mouse and
// keyboard:
//   click NAME     puts the mouse on the active object of that name and clicks it
//   type TEXT      types into the selected input field
//   wait SECONDS   runs frames for that long, and waits as long
//   quit           ends
// After each line it prints the scene name, the texts of the active Text components that are not
// faded out and the values of the active toggles and sliders.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        Scenes.Register();
        Host.LoadScene("Menu");
        Host.RunSeconds(1f, FrameTime);
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1] : "";
            switch (parts[0])
            {
                case "":
                    continue;
                case "click":
                    GameObject target = GameObject.Find(arg);
                    if (target == null)
                    {
                        Console.WriteLine("no active object named " + arg);
                        continue;
                    }
                    Host.Click(target);
                    Host.RunSeconds(1f, FrameTime);
                    break;
                case "type":
                    EventSystem.Type(arg);
                    Host.RunFrames(1, FrameTime);
                    break;
                case "wait":
                    float seconds = float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
                    var clock = System.Diagnostics.Stopwatch.StartNew();
                    Host.RunSeconds(seconds, FrameTime);
                    // As long on the clock too: the hint button recharges in real time.
                    System.Threading.Thread.Sleep(Math.Max(0, (int)(seconds * 1000 - clock.ElapsedMilliseconds)));
                    break;
                case "quit":
                    Application.Quit();
                    return 0;
                default:
                    Console.WriteLine("commands: click NAME, type TEXT, wait SECONDS, quit");
                    continue;
            }
            Print();
            if (Host.QuitRequested) return 0;
        }
        return 0;
    }

    /// <summary>The scene name, the texts on the screen (not faded out) and the toggles and sliders shown.</summary>
    public static void Print()
    {
        Console.WriteLine("== scene: " + Application.loadedLevelName);
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)
            && t.GetComponentsInParent<CanvasGroup>().All(g => g.alpha > 0f)))
            Console.WriteLine("   " + t.name + ": " + t.text.Replace("\n", " / "));
        foreach (Toggle t in UnityEngine.Object.FindObjectsOfType<Toggle>())
            Console.WriteLine("   " + t.name + ": " + (t.isOn ? "on" : "off"));
        foreach (Slider s in UnityEngine.Object.FindObjectsOfType<Slider>())
            Console.WriteLine("   " + s.name + ": " + s.value.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }
}
