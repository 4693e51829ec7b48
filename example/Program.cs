// The host's part: Unity's player would load the first scene and run its frames. This starts
// LaunchScene and runs frames while it reads typed commands, one a line, from standard input.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // The builder is set before any scene is loaded; Scenes.Build builds a scene by calling
        // its static method of the same name, so "LaunchScene" runs Scenes.LaunchScene.
        Engine.SceneBuilder = Scenes.Build;
        SceneManager.LoadScene("LaunchScene");
        // One frame runs before the first command is read, so the launch scene's objects exist for
        // an early "tree" or "tap".
        Engine.Frame();
        string line;
        // The loop ends at the end of input, where ReadLine gives null, or once the application
        // has asked to quit.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Words are split on single spaces with empty ones dropped, so "tap   Canvas/home"
            // gives two words; a path that holds a space can't be given.
            string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                switch (a[0])
                {
                    case "wait": Engine.Run(Seconds(a[1])); break;
                    case "tap": Engine.Tap(Find(a[1])); break;
                    case "drag": Engine.Drag(Find(a[1]), Find(a[2]), a.Length > 3 ? Seconds(a[3]) : 0.5f); break;
                    // Any argument is ignored: "key" always presses Escape.
                    case "key": Engine.PressKey(KeyCode.Escape); break;
                    case "tree": Console.Write(Tree()); break;
                    case "quit": return;
                    default: Console.WriteLine("commands: wait SECONDS, tap PATH, drag PATH TO_PATH [SECONDS], key escape, tree, quit"); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException)
            {
                // A missing argument (a[1] past the end) or a path with no active object prints
                // its message, and the loop goes on to the next line.
                Console.WriteLine(e.Message);
            }
        }
    }

    static float Seconds(string s)
    {
        // Parsed with the invariant culture, so "0.5" reads as half a second whatever the
        // machine's locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static GameObject Find(string path)
    {
        // GameObject.Find returns only active objects, so a hidden button can't be tapped; paths
        // run from a root, as "Canvas/scroll1/back".
        GameObject go = GameObject.Find(path);
        if (go == null) throw new ArgumentException("no active object at " + path);
        return go;
    }

    /// <summary>The active scene's active objects, with the sprite, text or enabled state of each.</summary>
    public static string Tree()
    {
        StringBuilder sb = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            Tree(root.transform, "", sb);
        return sb.ToString();
    }

    static void Tree(Transform t, string indent, StringBuilder sb)
    {
        // An inactive object is skipped with all its children, so the listing holds only what is
        // active.
        if (!t.gameObject.activeSelf) return;
        sb.Append(indent).Append(t.name);
        Image image = t.GetComponent<Image>();
        // An enabled Image with no sprite prints " [-]"; a disabled one with sprite "play" prints
        // " [play off]".
        if (image != null) sb.Append(" [").Append(image.sprite ? image.sprite.name : "-").Append(image.enabled ? "" : " off").Append(']');
        Text text = t.GetComponent<Text>();
        if (text != null) sb.Append(" \"").Append(text.text).Append('"');
        SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
        if (sr != null) sb.Append(" [").Append(sr.sprite ? sr.sprite.name : "-").Append(sr.enabled ? "" : " off").Append(']');
        Button button = t.GetComponent<Button>();
        if (button != null && !button.enabled) sb.Append(" (disabled)");
        sb.Append('\n');
        // Each level of depth adds two spaces of indent.
        for (int i = 0; i < t.childCount; i++) Tree(t.GetChild(i), indent + "  ", sb);
    }
}
