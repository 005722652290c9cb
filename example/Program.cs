// Reads the player's commands from standard input and shows what changed on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Holds the text each Text or TextMesh had after the last command, keyed by the component.
    /// </summary>
    static readonly Dictionary<Object, string> onScreen = new Dictionary<Object, string>();

    public static void Main(string[] args)
    {
        bool quit = false;
        // Quit only raises this event, and the loop checks the flag before reading the next line.
        Application.quitting += () => quit = true;
        Game.Start(args.Length > 0 ? args[0] : null);
        // Nothing has been seen yet, so every non-empty text is printed.
        ShowChangedTexts();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces count as one. A blank line has no first word, so it skips straight to
            // the next line without printing changes.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words.FirstOrDefault())
                {
                    case null:
                        continue;
                    // Ends at once, without printing changes.
                    case "quit":
                        return;
                    case "wait":
                        // "wait 1.5" runs 75 frames.
                        Game.Wait(Number(words[1]));
                        break;
                    case "move":
                        Game.Move(Number(words[1]), Number(words[2]));
                        break;
                    case "turn":
                        Game.Turn(Number(words[1]));
                        break;
                    case "show":
                        Show();
                        break;
                    default:
                        // Any other first word is taken as a Class.Method command.
                        if (!Game.Tap(words[0]))
                        {
                            Console.WriteLine("nothing to tap for " + words[0]);
                        }
                        break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException)
            {
                Console.WriteLine("cannot " + line + ": " + e.Message);
            }
            ShowChangedTexts();
        }
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same in every locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static string Number(float value) => value.ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// Each line break becomes " | ", so a text spans one output line.
    /// </summary>
    static string OneLine(string text) => text.Replace("\n", " | ");

    // Every text on screen that changed since the last command, as name: text.
    static void ShowChangedTexts()
    {
        var texts = Object.FindObjectsOfType<Text>().Select(t => ((Object)t, t.text))
            .Concat(Object.FindObjectsOfType<TextMesh>().Select(t => ((Object)t, t.text))).ToList();
        foreach (var (label, text) in texts)
        {
            // A known label prints when its text changed. A new one prints only if it is not
            // empty, so a label created empty stays silent until it gets text.
            if (onScreen.TryGetValue(label, out var old) ? old != text : text != "")
            {
                Console.WriteLine(label.name + ": " + OneLine(text));
            }
        }
        // Rebuilding the map from scratch drops destroyed labels.
        onScreen.Clear();
        foreach (var (label, text) in texts)
        {
            onScreen[label] = text;
        }
    }

    // The listener's volume, then every live active object: name, position and what it shows.
    static void Show()
    {
        Console.WriteLine("listener volume " + Number(AudioListener.volume));
        foreach (var g in Object.FindObjectsOfType<GameObject>())
        {
            var parts = new List<string> { g.name, g.transform.position.ToString() };
            var text = g.GetComponent<Text>();
            var mesh = g.GetComponent<TextMesh>();
            var image = g.GetComponent<Image>();
            var button = g.GetComponent<Button>();
            var renderer = g.GetComponent<Renderer>();
            var animator = g.GetComponent<Animator>();
            var entity = g.GetComponent<Entity>();
            var audio = g.GetComponent<AudioSource>();
            // Scale is printed only when it is not (1, 1, 1).
            if (g.transform.localScale != Vector3.one)
            {
                parts.Add("scale " + g.transform.localScale);
            }
            if (text)
            {
                parts.Add("text \"" + OneLine(text.text) + "\" " + text.color);
            }
            if (mesh)
            {
                parts.Add("text \"" + mesh.text + "\" " + mesh.color);
            }
            if (image)
            {
                parts.Add("image " + image.sprite + " " + image.color);
            }
            if (button)
            {
                parts.Add(button.interactable ? "interactable" : "not interactable");
            }
            if (renderer && renderer.sharedMaterial != null)
            {
                parts.Add((renderer.enabled ? "colour " : "hidden, colour ") + renderer.sharedMaterial.color);
            }
            if (animator)
            {
                // A float that was never set reads 0.
                parts.Add("animator \"" + animator.state + "\" speed " + animator.speed + " direction " + animator.GetFloat("direction"));
            }
            if (entity)
            {
                parts.Add("health " + entity.Health);
            }
            if (audio)
            {
                // The clip appears only after the source has played one.
                parts.Add("volume " + Number(audio.volume) + (audio.played != null ? " played " + audio.played : ""));
            }
            Console.WriteLine(string.Join("  ", parts));
        }
    }
}
