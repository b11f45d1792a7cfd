// The start: does the engine's part for the game. It builds the scenes (Scenes.cs), opens the menu and plays
// from the commands read on standard input, one a line, until the input ends or the game quits.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Runs the game from text commands, one per line, until input ends or Host.Quit is set. Start
// loads the menu, and each line then goes to Do, which dispatches on the first word: click calls a
// script's public method, press and release hold keys, wait advances frames, and show prints every
// live object. Only click and wait advance frames.
Commands.Start();
for (string line; !Host.Quit && (line = Console.ReadLine()) != null;) Console.Write(Commands.Do(line));

public static class Commands
{
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Host.Frame();
        Host.Frame();
    }

    public static string Do(string line)
    {
        // Empty entries are dropped, so a blank line has no words, FirstOrDefault gives null, and
        // the reply is empty.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null: return "";
                // The argument may be left out, which gives null. A missing method name throws
                // IndexOutOfRangeException and is reported as unreadable.
                case "click": return Click(words[1], words.ElementAtOrDefault(2));
                case "press":
                case "release":
                    if (!Enum.TryParse(words[1], true, out KeyCode key)) return $"unknown key {words[1]}\n";
                    Input.Hold(key, words[0] == "press");
                    return "";
                case "wait":
                    // Host.Quit is checked before each frame, so a long wait stops once the game
                    // quits. A count of zero or less runs no frame.
                    for (int frames = int.Parse(words[1]); frames > 0 && !Host.Quit; frames--) Host.Frame();
                    return "";
                case "show": return Show();
                default: return $"unknown command {words[0]}\n";
            }
        }
        catch (TargetInvocationException e)
        {
            // Invoke wraps anything the script throws, so the reply names the clicked method and
            // gives the script's own message.
            return $"{words[1]} failed: {e.InnerException.Message}\n";
        }
        catch (Exception e) when (e is IndexOutOfRangeException or FormatException or ArgumentNullException)
        {
            // Only a missing word, a bad number, or a null argument to int.Parse, as in "click X"
            // where X takes an int, ends here. Other exceptions leave Do.
            return $"cannot read: {line}\n";
        }
    }

    /// <summary>What a button does: calls the public method of the running scene's script, in a frame of its own.</summary>
    static string Click(string name, string argument)
    {
        foreach (var script in Host.Objects.SelectMany(o => o.GetComponents<MonoBehaviour>()))
        {
            // DeclaredOnly finds only methods written on the script's own class, not inherited
            // ones. The first script in Host.Objects order that declares the name wins.
            var method = script.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (method == null) continue;
            var parameters = method.GetParameters();
            // Only the first parameter is filled. An int parameter gets the parsed argument, and
            // any other type gets the raw string.
            method.Invoke(script, parameters.Length == 0 ? null
                : new object[] { parameters[0].ParameterType == typeof(int) ? int.Parse(argument) : argument });
            Host.Frame();
            return "";
        }
        return $"unknown method {name}\n";
    }

    static string Show()
    {
        var text = new StringBuilder($"scene {Host.Scene}\n");
        foreach (var obj in Host.Objects)
        {
            text.Append($"  {obj.name} {obj.transform.position} {obj.tag}");
            // Components not listed below add nothing to the line.
            foreach (var component in obj.GetComponents<Component>())
                text.Append(component switch
                {
                    SpriteRenderer r => $" sprite={r.sprite?.name}{(r.flipX ? " flipX" : "")} material={r.material?.name}",
                    Image image => $" sprite={image.sprite?.name}",
                    Text t => $" text={t.text}",
                    TextMeshProUGUI t => $" text={t.text}",
                    Animator a => $" controller={a.runtimeAnimatorController?.name} {string.Join(" ", a.TrueBools)}",
                    _ => ""
                });
            text.Append('\n');
        }
        return text.ToString();
    }
}
