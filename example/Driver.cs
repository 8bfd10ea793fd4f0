// Does the player's part: takes a person's console commands as input for one frame and prints the screen after it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Driver
{
    public const string Help = "commands: press KEY (Q W E R T Y U I S L Z X C V Esc) | type NAME TEXT | toggle NAME | select NAME N | click NAME | empty line";

    /// <summary>Runs one command as the input of one frame, then idle frames; returns what went wrong, if anything, and the screen.</summary>
    public static string Run(string line)
    {
        // At most three parts, so the third keeps the rest of the line with its spaces: "type Name
        // Ann Lee" gives type, Name and "Ann Lee".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        // An empty line is no error and only runs frames; a lone word such as "click" gets the
        // help text.
        string error = words.Length == 0 ? null : words.Length < 2 ? Help : Act(words);
        // The command's frame: a pressed key is down during this frame only, since Frame releases
        // it at its end.
        Engine.Frame();
        // as Unity's player runs frames between a person's inputs: half a second of idle frames
        for (int i = 0; i < 30 && !Engine.Quit; i++)
            Engine.Frame();
        // Any error goes on its own line above the screen, which is drawn after the idle frames so
        // it shows their results.
        return (error == null ? "" : error + "\n") + Screen();
    }

    /// <summary>
    /// First component T on an active object of this name, in creation order; a hidden control gets
    /// the not-found message.
    /// </summary>
    static T Find<T>(string name) => Engine.Objects.Where(o => o.name == name && o.activeInHierarchy)
        .Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    static string Act(string[] words)
    {
        string name = words[1];
        switch (words[0])
        {
            case "press":
                // The enum member is Escape, so Esc is mapped by hand; parsing ignores case, and a
                // number also parses, as "3" gives R.
                if (name.Equals("Esc", StringComparison.OrdinalIgnoreCase))
                    name = "Escape";
                if (!Enum.TryParse(name, true, out KeyCode key))
                    return "no such key: " + name;
                Input.Press(key);
                return null;
            case "type":
                var field = Find<InputField>(name);
                if (field == null)
                    return "no input field here: " + name;
                if (!field.interactable)
                    return name + " is locked";
                // Sets the text, then calls onEndEdit as if editing had ended; with no third word
                // the field is emptied.
                field.text = words.Length > 2 ? words[2] : "";
                field.onEndEdit.Invoke(field.text);
                return null;
            case "toggle":
                var toggle = Find<Toggle>(name);
                if (toggle == null)
                    return "no toggle here: " + name;
                // Only the field flips; no listener runs, so the change shows only where code
                // reads isOn.
                toggle.isOn = !toggle.isOn;
                return null;
            case "select":
                var dropdown = Find<Dropdown>(name);
                // Dropdown.value clamps the number: with three options, 9 selects 2, and picking
                // the current option calls no listener.
                if (dropdown == null || words.Length < 3 || !int.TryParse(words[2], out int option))
                    return "usage: select NAME N, with a dropdown shown here";
                dropdown.value = option;
                return null;
            case "click":
                var button = Find<Button>(name);
                if (button == null)
                    return "no button here: " + name;
                button.onClick.Invoke();
                return null;
            default:
                return Help;
        }
    }

    /// <summary>Every Text, InputField, Toggle and Dropdown on an active GameObject, then the buttons clickable now.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder($"== {Scenes.Names[Engine.Scene]} ==\n");
        var buttons = new List<string>();
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            var text = o.GetComponent<Text>();
            // Prints the name, any Text on the same object, then the value in brackets, as "Name
            // [Ann] locked" with no Text and not interactable.
            if (o.GetComponent<InputField>() is InputField field)
                screen.AppendLine($"{o.name} {text?.text} [{field.text}]{(field.interactable ? "" : " locked")}");
            else if (text != null)
                screen.AppendLine($"{o.name}: {text.text.Replace("\n", "\n    ")}");
            if (o.GetComponent<Toggle>() is Toggle toggle)
                screen.AppendLine($"{o.name}: {(toggle.isOn ? "on" : "off")}");
            if (o.GetComponent<Dropdown>() is Dropdown dropdown)
                screen.AppendLine($"{o.name}: {dropdown.value} {dropdown.options[dropdown.value]}");
            // Buttons are listed on one final line, in object order, as names that click accepts.
            if (o.GetComponent<Button>() != null)
                buttons.Add(o.name);
        }
        return screen.AppendLine("buttons: " + string.Join(" ", buttons)).ToString();
    }
}
