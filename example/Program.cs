// Runs the example scene from commands on standard input, one a line, and prints after each one
// its log lines (the stand-in's Debug writes them) and each active text that changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Host
{
    public readonly Scene scene;
    /// <summary>
    /// Last text reported for each label seen so far. Report compares against it so that only
    /// changed texts print, and a label first seen with empty or null text is recorded without
    /// printing.
    /// </summary>
    readonly Dictionary<TMP_Text, string> shown = new Dictionary<TMP_Text, string>();
    /// <summary>
    /// Player velocity at the previous report. It starts at zero, so the first report prints the
    /// velocity only if it is already nonzero.
    /// </summary>
    Vector2 velocity;

    public Host(Scene scene)
    {
        this.scene = scene;
    }

    public static void Main()
    {
        // Deletes whatever an earlier run left in this folder, so every run starts with no saved
        // data. Scene.Build recreates the folder before packing the bundles into it.
        string folder = Path.Combine(Path.GetTempPath(), "example-persistent-data");
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
        var host = new Host(Scene.Build(folder));
        // One frame runs before any command, so Start and the first FixedUpdate and Update have
        // run and the first report shows the scene's opening texts.
        Engine.Step();
        host.Report();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            host.Do(line.Trim());
            host.Report();
        }
    }

    /// <summary>Plays one command: key, hold, release, type, wait, touch, leave or click.</summary>
    public void Do(string command)
    {
        // Splits off only the verb, so the rest keeps its spaces: 'type ab c' gives arg 'ab c',
        // and a bare verb gives an empty arg.
        var words = command.Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "key":
                // All listed keys go down together and are seen in the frame run at the end of Do.
                // Names parse ignoring case, so 'return' gives KeyCode.Return.
                foreach (var key in arg.Split(' ')) Input.Press(Key(key));
                break;
            case "hold":
                Input.Hold(Key(arg));
                break;
            case "release":
                Input.Release(Key(arg));
                break;
            case "type":
                // Each character gets a frame of its own, with inputString holding only that
                // character, so 'type ab' runs two frames. The return skips the extra frame at the
                // end of Do.
                foreach (char c in arg)
                {
                    Input.inputString = c.ToString();
                    Engine.Step();
                }
                return;
            case "wait":
                // Runs round(seconds / 0.02) frames, so 'wait 1' runs 50, and returns without the
                // extra frame.
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return;
            case "touch":
            case "leave":
                Contact(words[0] == "touch", arg);
                break;
            case "click":
                Click(arg);
                break;
            default:
                // Returns before the frame step, so an unknown command leaves the scene untouched.
                Console.WriteLine("unknown command: " + command);
                return;
        }
        // One frame lets the scene react: keys pressed above are seen by GetKeyDown in it and are
        // cleared when it ends.
        Engine.Step();
    }

    static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

    /// <summary>The player enters or leaves the object's trigger, or its collider.</summary>
    void Contact(bool enter, string name)
    {
        var target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine("no active object " + name);
            return;
        }
        // Both message kinds go out, so the target reacts whether it handles triggers or
        // collisions. The trigger carries the player's collider, the collision the player object.
        target.SendMessage(enter ? "OnTriggerEnter2D" : "OnTriggerExit2D", scene.player.GetComponent<Collider2D>());
        target.SendMessage(enter ? "OnCollisionEnter2D" : "OnCollisionExit2D", new Collision2D(scene.player));
    }

    /// <summary>Clicks the active button with that object name or label.</summary>
    void Click(string label)
    {
        // A button matches by its object name or by the text of its first TMP_Text in children. Of
        // several matches, the first one FindObjectsOfType returns is clicked.
        var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == label || b.GetComponentInChildren<TMP_Text>()?.text == label);
        if (button == null)
        {
            Console.WriteLine("no active button " + label);
            return;
        }
        try
        {
            // A listener that throws is logged through Debug.LogException instead of ending the
            // session, and the frame step in Do still runs.
            button.onClick.Invoke();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    void Report()
    {
        foreach (var label in Object.FindObjectsOfType<TMP_Text>())
        {
            // Example: a label shown as 'a' and still 'a' is skipped. If it changes to '', it
            // prints with an empty text, since old is not null. A new label with '' is stored but
            // not printed.
            if (shown.TryGetValue(label, out var old) && old == label.text) continue;
            shown[label] = label.text;
            if (!string.IsNullOrEmpty(label.text) || old != null) Console.WriteLine("  " + label.name + ": " + label.text);
        }
        // Compared with the previous report, so only a change of velocity prints.
        var now = scene.player.GetComponent<Rigidbody2D>().velocity;
        if (now != velocity) Console.WriteLine("  player velocity: " + now);
        velocity = now;
    }
}
