// The host's part that the Unity player plays: starts scene 0, runs the frames and reads typed commands (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        bool quit = false;
        // A script that calls Application.Quit sets this flag, so the loop stops after the command
        // that caused it.
        Application.quitting += () => quit = true;
        Scenes.Start(Scenes.Menu);
        // One frame runs before any command, so every active menu script has had its Start and a
        // first Update.
        Engine.Frame();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (words.Length > 0) Run(words);
            }
            catch (Exception e)
            {
                // Exceptions thrown inside a handler arrive wrapped by reflection, so the inner
                // message is printed and the loop goes on.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    private static void Run(string[] words)
    {
        switch (words[0])
        {
            case "press":
                // The key counts as down for the next frame only, so a press needs a following
                // wait before any script sees it.
                Input.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "release":
                Input.Release(Enum.Parse<KeyCode>(words[1]));
                break;
            case "wait":
                // Seconds become whole frames of Time.deltaTime, rounded: wait 1 runs 50 frames of
                // 0.02 s, and a wait under half a frame runs none.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Show();
                break;
            default:
                // Component.Method [n]: the button handler, as the scene's UI button calls it.
                string[] call = words[0].Split('.');
                Type type = typeof(GameManager).Assembly.GetType(call[0]);
                Component component = type == null ? null : Engine.objects.Select(o => o.GetComponent(type)).FirstOrDefault(c => c != null);
                var method = component?.GetType().GetMethod(call.Last());
                if (call.Length != 2 || method == null) throw new ArgumentException("unknown command " + words[0]);
                // The component is the first of that type on any listed object, hidden ones
                // included. Each further word is parsed as an int argument, so for A.B 1 2, B
                // receives 1 and 2. A wrong count or a non-number throws into Main's handler.
                method.Invoke(component, words.Skip(1).Select(n => (object)int.Parse(n)).ToArray());
                break;
        }
    }

    /// <summary>
    /// Lists only objects active in the hierarchy, in creation order. An object with none of these
    /// components prints nothing, and buttons appear only when not interactable.
    /// </summary>
    private static void Show()
    {
        Console.WriteLine("scene " + Engine.sceneIndex);
        foreach (GameObject shown in Engine.objects.Where(o => o.activeInHierarchy))
        {
            Text text = shown.GetComponent<Text>();
            Image image = shown.GetComponent<Image>();
            Button button = shown.GetComponent<Button>();
            SpriteRenderer renderer = shown.GetComponent<SpriteRenderer>();
            if (text != null) Console.WriteLine($"text {shown.name}: {text.text}");
            if (image != null) Console.WriteLine($"image {shown.name}: {image.sprite?.name ?? "-"} {image.color}");
            if (renderer != null) Console.WriteLine($"sprite {shown.name}: {renderer.sprite?.name ?? "-"} at {shown.transform.position}{(renderer.flipX ? " flipped" : "")}");
            if (button != null && !button.interactable) Console.WriteLine($"button {shown.name}: not interactable");
        }
    }
}
