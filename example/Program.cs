using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: builds the game's first scene, Title, prints what the screen shows, and presses
/// the handlers typed on standard input ("ShowSystemSetting true", "OnSlideBGM 0.25", ...).
/// </summary>
public static class Program
{
    /// <summary>
    /// Name of the first scene the builder was asked for but could not build; once set, the input
    /// loop ends and nothing more is printed.
    /// </summary>
    static string unbuilt;

    public static int Main()
    {
        // Each build first empties the registered buttons and controls, so a line typed later can
        // only reach the scene now shown.
        SceneManager.SceneBuilder = name =>
        {
            Scene.Wired.Clear();
            Scene.Controls.Clear();
            if (name == "Title") TitleScene.Build();
            else unbuilt = name;
        };
        SceneManager.LoadScene("Title");
        Engine.Step(3);
        Print();
        string line;
        // Runs until standard input ends or the game loads a scene other than Title.
        while (unbuilt == null && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            Press(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
            Engine.StepSeconds(2f);
            // After an unbuilt scene is loaded there is nothing on screen to print.
            if (unbuilt == null) Print();
        }
        if (unbuilt != null) Console.WriteLine("The game loaded the scene \"" + unbuilt + "\", which this example does not build.");
        return 0;
    }

    static void Press(string[] words)
    {
        // A slider's handler moves the slider, a toggle's flips the toggle; the value change calls the handler.
        Selectable control;
        // Control names are matched lowercased and only while active. A slider needs exactly one
        // value and a toggle none; any other word count falls through to buttons and methods.
        if (Scene.Controls.TryGetValue(words[0].ToLowerInvariant(), out control) && control.gameObject.activeInHierarchy)
        {
            Slider slider = control as Slider;
            Toggle toggle = control as Toggle;
            if (slider != null && words.Length == 2)
            {
                // Invariant culture, so "0.25" parses with a dot whatever the machine's locale; a
                // malformed number throws.
                slider.value = float.Parse(words[1], CultureInfo.InvariantCulture);
                return;
            }
            if (toggle != null && words.Length == 1)
            {
                toggle.isOn = !toggle.isOn;
                return;
            }
        }
        // Buttons are looked up by the whole lowercased line, arguments included, so
        // "ShowSystemSetting true" and "ShowSystemSetting false" can be different buttons.
        if (Scene.Wired.TryGetValue(string.Join(" ", words).ToLowerInvariant(), out Button button) && button != null && button.gameObject.activeInHierarchy)
        {
            button.onClick.Invoke();
            return;
        }
        // Last resort: the first public instance method whose name matches the first word exactly
        // (case-sensitive) and whose parameter count equals the number of arguments, on an active
        // and enabled behaviour. When several match, the order FindObjectsOfType returns decides.
        foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == words[0] && x.GetParameters().Length == words.Length - 1);
            if (m == null || !mb.isActiveAndEnabled) continue;
            // Each argument is converted to its parameter's type with invariant culture, e.g.
            // "true" to bool and "0.25" to float; a word that does not convert throws.
            object[] args = m.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            m.Invoke(mb, args);
            return;
        }
        Console.WriteLine("No handler " + words[0] + " with " + (words.Length - 1) + " argument(s) on the screen.");
    }

    static void Print()
    {
        Console.WriteLine("== " + SceneManager.GetActiveScene().name + " ==");
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) Print(root.transform);
    }

    static void Print(Transform t)
    {
        // An inactive object hides its whole subtree.
        if (!t.gameObject.activeInHierarchy) return;
        Button b = t.GetComponent<Button>();
        Slider s = t.GetComponent<Slider>();
        Toggle g = t.GetComponent<Toggle>();
        Text text = t.GetComponent<Text>();
        if (b != null) Console.WriteLine("  [" + t.name + ": " + t.GetComponentInChildren<Text>()?.text + "]");
        else if (s != null) Console.WriteLine("  " + t.name + " = " + s.value.ToString("0.##", CultureInfo.InvariantCulture));
        else if (g != null) Console.WriteLine("  " + t.name + (g.isOn ? " [x]" : " [ ]"));
        else if (text != null && text.text.Length > 0 && t.parent?.GetComponent<Button>() == null) Console.WriteLine("  " + text.text);
        // A button prints with its label, so its children are not printed again.
        if (b != null) return;
        foreach (Transform child in t) Print(child);
    }
}
