// The start: loads the "Level" scene and hands the user's typed commands to the scripts, as the
// Unity player and its event system would.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Register must come first: LoadScene looks the scene up in a dictionary by name and would
        // throw if "Level" were not registered.
        Level.Register();
        Engine.LoadScene("Level");
        // One frame runs before any command so that Start has run on the woken behaviours;
        // LoadScene itself only calls Awake.
        Engine.RunFrames(1);
        string line;
        // Ends at the end of input, or on a line that reads "quit" once trimmed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line);
        }
    }

    // One command; input is handled inside a frame, so one frame runs after it.
    public static void Run(string line)
    {
        // At most two parts: the command, and the rest of the line as one argument. For example,
        // "call Class.Method 2" gives the command call and the argument Class.Method 2.
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        string arg = words.Length > 1 ? words[1] : null;
        GameObject target;
        switch (command)
        {
            case "":
                return;
            case "wait":
                float seconds;
                // A missing argument makes TryParse fail, which falls through to the usage text;
                // the invariant culture reads "0.5" with a dot on any locale.
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) goto default;
                // RunSeconds rounds to whole frames of 1/60 s, e.g. 0.5 gives 30. Wait and show
                // return without the extra frame below.
                Engine.RunSeconds(seconds);
                return;
            case "show":
                Show(arg);
                return;
            case "tap":
                target = GameObject.Find("InputController");
                // Every pointer-down handler on InputController gets a fresh, empty
                // PointerEventData; any argument is ignored.
                foreach (IPointerDownHandler h in target.GetComponents<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData());
                break;
            case "click":
                target = arg == null ? null : GameObject.Find(arg);
                if (target == null)
                {
                    Console.WriteLine("no active object " + arg);
                    return;
                }
                foreach (IPointerClickHandler h in target.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData());
                break;
            case "call":
                words = (arg ?? "").Split(new[] { ' ' }, 2);
                // A failed call returns before the frame, so nothing advances.
                if (!Call(words[0], words.Length > 1 ? words[1] : null)) return;
                break;
            default:
                Console.WriteLine("commands: wait SECONDS | tap | click PATH | call CLASS.METHOD [ARG] | show [PATH] | quit");
                return;
        }
        // Only tap, click and a successful call reach this frame.
        Engine.RunFrames(1);
    }

    // A button's On Click entry: a public method of the scene's CLASS component, with one argument;
    // any further parameters take their defaults.
    static bool Call(string name, string arg)
    {
        string[] parts = (name ?? "").Split('.');
        // The name needs exactly one dot, and the class is looked up by its plain name in the
        // scripts' assembly, so only classes outside any namespace are found.
        Type type = parts.Length == 2 ? typeof(LevelUI).Assembly.GetType(parts[0]) : null;
        UnityEngine.Object target = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
        MethodInfo method = target == null ? null : type.GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance);
        ParameterInfo[] ps = method == null ? null : method.GetParameters();
        object[] args = null;
        try
        {
            // Accepts a method with no parameter, one parameter, or a second parameter that is
            // optional. The first parameter gets arg converted to its type, e.g. "3" to an int,
            // and the rest take their defaults. A missing arg for an int throws
            // InvalidCastException, caught below; for a string parameter it passes null.
            if (method != null && (ps.Length < 2 || ps[1].IsOptional)) args = Array.ConvertAll(ps, p => p.Position == 0 ? Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue);
        }
        catch (SystemException)
        {
            // a missing or unreadable argument
        }
        if (args == null)
        {
            Console.WriteLine("no method to call: " + name);
            return false;
        }
        method.Invoke(target, args);
        return true;
    }

    static void Show(string path)
    {
        if (path == null)
        {
            foreach (Text t in UnityEngine.Object.FindObjectsOfType(typeof(Text)))
            {
                Console.WriteLine(PathOf(t.transform) + ": " + t.text);
            }
            return;
        }
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            Console.WriteLine("no active object " + path);
            return;
        }
        Transform tr = go.transform;
        Console.WriteLine(PathOf(tr) + ": active " + go.activeInHierarchy + ", position " + tr.position + ", rotation " + tr.eulerAngles + ", scale " + tr.localScale);
        Text text = go.GetComponent<Text>();
        Toggle toggle = go.GetComponent<Toggle>();
        Slider slider = go.GetComponent<Slider>();
        Image image = go.GetComponent<Image>();
        if (text != null) Console.WriteLine("  text: " + text.text);
        if (toggle != null) Console.WriteLine("  isOn: " + toggle.isOn);
        if (slider != null) Console.WriteLine("  value: " + slider.value);
        if (image != null) Console.WriteLine("  fillAmount: " + image.fillAmount);
    }

    static string PathOf(Transform t)
    {
        // Joins names from the root down, e.g. a child of LevelUI prints as LevelUI/ChildName.
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
