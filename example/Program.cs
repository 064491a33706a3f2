/*
 * Reads one command per input line and hands its words to Run. If a command throws, the error is
 * printed after "? " and the next line is read. Frame commands set Input state and call
 * Engine.Frame once per frame. get and set walk a dotted member path by reflection through Member,
 * FindMember and Value, and call goes to SendMessage. Reading stops at the end of input or once
 * Engine.quit is set.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part: loads Scene1, then reads commands, one a line, until the input ends or the game quits.
///   N [key ...] [look=dx,dy]   run N frames holding those keys, the mouse moving by dx,dy each frame
///   show                       print the screen
///   get OBJECT Component.member / set OBJECT Component.member VALUE   the inspector
///   call OBJECT Method [ARG]   a UI event, sent as GameObject.SendMessage
/// </summary>
public static class Program
{
    static readonly string[] Keys = { "w", "a", "s", "d", "space", "f", "e", "q", "enter", "escape", "mouse0", "mouse1" };
    /// <summary>
    /// FindMember combines this with DeclaredOnly and visits each base type itself, which is how it
    /// reaches private fields declared on a base class.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Main()
    {
        // Makes the float.Parse calls below read "0.5" the same way on any machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SceneManager.AddScene("Scene1", Scenes.Scene1);
        SceneManager.AddScene("Scene2", Scenes.Scene2);
        SceneManager.LoadScene("Scene1");
        SceneManager.LoadPending();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try { Run(words); }
            catch (Exception e) { Console.WriteLine("? " + (e.InnerException ?? e).Message); }
        }
    }

    static void Run(string[] words)
    {
        // Holds the words from the fourth on, rejoined with single spaces, such as "1, 2, 3". This
        // is the VALUE of set and the ARG of call.
        string rest = string.Join(" ", words.Skip(3));
        if (int.TryParse(words[0], out int frames))
        {
            // For "10 w space look=2,0" the keys are w and space. Every key is checked before any
            // frame runs, and only the first look= word counts.
            var keys = words.Skip(1).Where(k => !k.StartsWith("look=")).ToArray();
            var unknown = keys.Except(Keys).FirstOrDefault();
            if (unknown != null) throw new ArgumentException($"unknown key {unknown}; keys: {string.Join(" ", Keys)}");
            var look = words.FirstOrDefault(k => k.StartsWith("look="))?.Substring(5).Split(',');
            var mouse = look == null ? new Vector2(0, 0) : new Vector2(float.Parse(look[0]), float.Parse(look[1]));
            // Keys and mouse delta are set again before every frame, and a count of zero or less
            // runs nothing.
            for (int i = 0; i < frames && !Engine.quit; i++)
            {
                Input.SetState(keys, mouse);
                Engine.Frame();
            }
        }
        else if (words[0] == "show") Engine.Show();
        else if (words[0] == "get")
        {
            var (target, member) = Member(words[1], words[2]);
            Console.WriteLine($"{words[1]} {words[2]} = {Format(Value(target, member))}");
        }
        else if (words[0] == "set")
        {
            var (target, member) = Member(words[1], words[2]);
            if (member is FieldInfo f) f.SetValue(target, Parse(rest, f.FieldType));
            else ((PropertyInfo)member).SetValue(target, Parse(rest, ((PropertyInfo)member).PropertyType));
        }
        else if (words[0] == "call")
        {
            var go = Object(words[1]);
            // activeInHierarchy is also false under an inactive parent, so a control inside the
            // hidden Menu is refused until the menu is shown.
            if (!go.activeInHierarchy) throw new ArgumentException($"{words[1]} is not active");
            go.SendMessage(words[2], words.Length > 3 ? rest : null);
        }
        else throw new ArgumentException($"unknown command {words[0]}; commands: N [keys] [look=dx,dy], show, get, set, call");
    }

    /// <summary>
    /// FindAny also sees inactive objects and returns the earliest made of that name.
    /// </summary>
    static GameObject Object(string name) => Engine.FindAny(name) ?? throw new ArgumentException($"no object {name}");

    /// <summary>OBJECT Component.member.member...: the last member and what holds it; a static member needs no component.</summary>
    static (object, MemberInfo) Member(string objectName, string path)
    {
        var parts = path.Split('.');
        var go = Object(objectName);
        // The word GameObject means the object itself, and any other word names a component type.
        // When the object has no such component, target stays null and the type is looked up by
        // name in every loaded assembly, so only a static member can then be reached.
        object target = parts[0] == "GameObject" ? go : go.GetComponent(parts[0]);
        Type type = target?.GetType() ?? AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == parts[0])
            ?? throw new ArgumentException($"{objectName} has no {parts[0]}");
        // Each member but the last is read and becomes the next target. For
        // HealthManager.healthBar.fillAmount, the Image in healthBar is returned together with
        // fillAmount.
        for (int i = 1; ; i++)
        {
            var member = FindMember(type, parts[i]);
            if (i == parts.Length - 1) return (target, member);
            target = Value(target, member);
            type = target.GetType();
        }
    }

    /// <summary>A field or property of the type or of a base type, public or not.</summary>
    internal static MemberInfo FindMember(Type type, string name)
    {
        MemberInfo member = null;
        // Searches from the most derived type upward and stops at the first level that has the
        // name. On the same level, a field wins over a property.
        for (var t = type; t != null && member == null; t = t.BaseType)
            member = (MemberInfo)t.GetField(name, Any | BindingFlags.DeclaredOnly) ?? t.GetProperty(name, Any | BindingFlags.DeclaredOnly);
        return member ?? throw new ArgumentException($"{type.Name} has no {name}");
    }

    static object Value(object target, MemberInfo member) =>
        member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);

    /// <summary>
    /// Collections print comma-separated, strings print whole, and null prints as the word null.
    /// </summary>
    static string Format(object value) =>
        value is IEnumerable list && !(value is string) ? string.Join(", ", list.Cast<object>()) : (value as IFormattable)?.ToString(null, CultureInfo.InvariantCulture) ?? value?.ToString() ?? "null";

    static object Parse(string text, Type type)
    {
        var n = text.Split(',').Select(p => p.Trim()).ToArray();
        if (type == typeof(Vector3)) return new Vector3(float.Parse(n[0]), float.Parse(n[1]), float.Parse(n[2]));
        // Takes three Euler angles in degrees, so "0, 90, 0" is a quarter turn about y.
        if (type == typeof(Quaternion)) return Quaternion.Euler(float.Parse(n[0]), float.Parse(n[1]), float.Parse(n[2]));
        // Takes the raw bit mask, so 256 selects layer 8 alone.
        if (type == typeof(LayerMask)) return (LayerMask)int.Parse(text);
        return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
