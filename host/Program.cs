// The host: stands in for Unity's player on a phone. It builds the scene, runs the frame loop and
// turns typed commands into the taps a player would make.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps static state across commands: lastSelect carries the dialog seen by one Frame into the
/// next, so Frame can tell a newly opened dialog from one that is still open.
/// </summary>
public static class Program
{
    /// <summary>
    /// Seconds per frame; a "wait 1" command steps 10 frames of 0.1.
    /// </summary>
    public const float FrameStep = 0.1f;
    static string lastSelect;

    public static void Main(string[] args)
    {
        int dataIndex = Array.IndexOf(args, "--data");
        string folder = System.IO.Path.GetFullPath(dataIndex >= 0 ? args[dataIndex + 1] : "saves");
        System.IO.Directory.CreateDirectory(folder);
        // Set before the scene is built, so any PlayerPrefs access during the build already goes
        // to this folder.
        PlayerPrefs.DataFolder = folder;
        SceneBuilder.Build();
        Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines and lines starting with "#" are skipped without an echo, so command
            // files can carry notes.
            if (line.Trim().Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                Console.Write(Run(line));
            }
            catch (Exception e)
            {
                // Handlers reached through MethodInfo.Invoke throw wrapped in
                // TargetInvocationException, so the inner exception's message is printed when
                // there is one.
                Console.WriteLine("! " + (e.InnerException ?? e).Message);
            }
        }
    }

    /// <summary>
    /// Carries out one command and the frame after it; returns what the player sees change.
    /// </summary>
    public static string Run(string line)
    {
        // Splits into at most three parts: the command, a target spec and the rest kept whole, so
        // "set X.field two words" keeps its space.
        string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string output = "";
        switch (parts[0])
        {
            case "call":
                // For example "call YingYePanel.OnYingYeShiJianClick 11" passes one argument,
                // which Invoke converts to the parameter's type.
                Invoke(parts[1], parts.Length > 2 ? parts[2].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0]);
                break;
            case "set":
                object target = Member(parts[1], out FieldInfo field);
                object control = field.GetValue(target);
                // An InputField takes the rest of the line as its text, or empty text when none is
                // given; any other control is cast to Dropdown and given the parsed index.
                if (control is InputField inputField)
                {
                    inputField.text = parts.Length > 2 ? parts[2] : "";
                }
                else
                {
                    ((Dropdown)control).value = int.Parse(parts[2]);
                }
                break;
            case "click":
                object owner = Member(parts[1], out FieldInfo field2);
                Button button = (Button)field2.GetValue(owner);
                // Checks activeInHierarchy, so a button under a hidden panel is refused, as it
                // would be for a player who cannot see it.
                if (!button.gameObject.activeInHierarchy)
                {
                    throw new ArgumentException(parts[1] + " is not on the screen");
                }
                button.onClick.Invoke();
                break;
            case "wait":
                // The 0.001 slack stops float rounding from adding a frame: ten additions of 0.1
                // can land just under 1, which is still above 0.999.
                for (float waited = 0; waited < float.Parse(parts[1]) - 0.001f; waited += FrameStep)
                {
                    output += Frame();
                }
                // wait returns its frames directly; every other command ends with one frame below,
                // so its effects appear in its own output.
                return output;
            case "show":
                output = Show();
                break;
            default:
                throw new ArgumentException("unknown command " + parts[0]);
        }
        return output + Frame();
    }

    /// <summary>
    /// One frame; returns any new prompt toast and any newly shown dialog.
    /// </summary>
    public static string Frame()
    {
        FrameDriver.Step(FrameStep);
        string output = "";
        GameManager gameManager = GameManager.gameManagerInsta;
        if (gameManager.promptText.text != "")
        {
            output += "[提示] " + gameManager.promptText.text + "\n";
            // Clearing the text after printing reports each toast once, and a later toast with the
            // same text still counts as new.
            gameManager.promptText.text = "";
        }
        SelectPanel selectPanel = gameManager.selectPanel;
        string select = null;
        if (selectPanel.gameObject.activeSelf)
        {
            select = "[对话框] " + selectPanel.promptText.text + "\n  按钮："
                + string.Join(" | ", selectPanel.buttonTextList.Where(t => t.gameObject.activeInHierarchy).Select(t => t.text)) + "\n";
        }
        // A dialog prints when it opens or its text changes; closing it resets lastSelect to null,
        // so reopening the same dialog prints it again.
        if (select != null && select != lastSelect)
        {
            output += select;
        }
        lastSelect = select;
        return output;
    }

    /// <summary>
    /// Every active, non-empty Text with its object's path.
    /// </summary>
    public static string Show()
    {
        string output = "";
        foreach (Text text in FrameDriver.FindComponents<Text>())
        {
            if (text.gameObject.activeInHierarchy && !string.IsNullOrEmpty(text.text))
            {
                List<string> path = new List<string>();
                for (Transform t = text.transform; t != null; t = t.parent)
                {
                    // Repeated neighbouring names collapse into one: a Text named ziJinText built
                    // inside two holders of the same name shows once as .../ziJinText instead of
                    // three times.
                    if (path.Count == 0 || path[0] != t.name)
                    {
                        path.Insert(0, t.name);
                    }
                }
                // "\r\n" is replaced first so no stray "\r" is left; line breaks become " / " to
                // keep each Text on one output line.
                output += string.Join("/", path) + ": " + text.text.Replace("\r\n", "\n").Replace("\n", " / ") + "\n";
            }
        }
        return output;
    }

    /// <summary>
    /// "Type[#n].member": the n-th live component of that type, in hierarchy order.
    /// </summary>
    static object Find(string spec, out string member)
    {
        int dot = spec.IndexOf('.');
        // The member is everything after the first dot, and the part before it splits on '#':
        // "SelectPanel#1.promptText" gives type SelectPanel, index 1.
        member = spec.Substring(dot + 1);
        string[] typeAndIndex = spec.Substring(0, dot).Split('#');
        // Game types are looked up by bare name in the game's assembly first, then as
        // UnityEngine.UI types such as Button.
        Type type = typeof(GameManager).Assembly.GetType(typeAndIndex[0]) ?? typeof(Text).Assembly.GetType("UnityEngine.UI." + typeAndIndex[0]);
        if (type == null)
        {
            throw new ArgumentException("no type " + typeAndIndex[0]);
        }
        // FindComponents is generic, so it is built for the runtime type and its result is read
        // through IList.
        IList found = (IList)typeof(FrameDriver).GetMethod("FindComponents").MakeGenericMethod(type).Invoke(null, null);
        int index = typeAndIndex.Length > 1 ? int.Parse(typeAndIndex[1]) : 0;
        if (index >= found.Count)
        {
            throw new ArgumentException("only " + found.Count + " " + type.Name);
        }
        return found[index];
    }

    static object Member(string spec, out FieldInfo field)
    {
        object target = Find(spec, out string name);
        field = target.GetType().GetField(name) ?? throw new ArgumentException("no field " + name);
        return target;
    }

    static void Invoke(string spec, string[] args)
    {
        object target = Find(spec, out string name);
        // Overloads are told apart only by argument count; the first match is used.
        MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length)
            ?? throw new ArgumentException("no method " + name + " with " + args.Length + " arguments");
        // A tap reaches only what is on the screen; the scene's buttons that open panels call ShowPanel.
        if (name.StartsWith("On") && !((Component)target).gameObject.activeInHierarchy)
        {
            throw new ArgumentException(spec + " is not on the screen");
        }
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            Type type = parameters[i].ParameterType;
            // Enum parameters take the member name; other types go through Convert.ChangeType, so
            // "11" becomes an int.
            values[i] = type.IsEnum ? Enum.Parse(type, args[i]) : Convert.ChangeType(args[i], type);
        }
        method.Invoke(target, values);
    }
}
