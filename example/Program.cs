using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// The host's part: registers the game's scenes, loads one and plays it from typed commands.
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Load(args.Length > 0 ? args[0] : "MainMenu");
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    // Loads the scene at the end of one frame, as a load from a script does, and plays its first frame.
    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Frame();
        Host.Frame();
    }

    public static void Run(string line)
    {
        List<string> words = Split(line);
        if (words.Count == 0)
        {
            return;
        }
        try
        {
            Execute(words);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidOperationException)
        {
            Console.WriteLine("error: " + e.Message);
        }
    }

    static void Execute(List<string> w)
    {
        switch (w[0])
        {
            case "down":
            case "up":
                Input.SetKey(Key(w, 1), w[0] == "down");
                break;
            case "press":
                KeyCode key = Key(w, 1);
                Input.SetKey(key, true);
                Host.Frame();
                Input.SetKey(key, false);
                Host.Frame();
                break;
            case "wait":
                Host.Wait(Number(w, 1));
                break;
            case "move":
                Find(w, 1).transform.position = new Vector3(Number(w, 2), Number(w, 3), Number(w, 4));
                break;
            case "call":
                Call(Find(w, 1), Word(w, 2), w.Count > 3 ? w[3] : null);
                break;
            case "show":
                Show(Find(w, 1));
                break;
            case "mix":
                Mix(Number(w, 1));
                break;
            default:
                throw new FormatException($"unknown command '{w[0]}' (down, up, press, wait, move, call, show, mix)");
        }
    }

    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        string[] parts = line.Split('"');
        for (int i = 0; i < parts.Length; i++)
        {
            if (i % 2 == 1)
            {
                words.Add(parts[i]);
            }
            else
            {
                words.AddRange(parts[i].Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
        }
        return words;
    }

    static string Word(List<string> w, int i)
    {
        if (i >= w.Count)
        {
            throw new FormatException($"'{w[0]}' needs more words");
        }
        return w[i];
    }

    static float Number(List<string> w, int i)
    {
        return float.Parse(Word(w, i), CultureInfo.InvariantCulture);
    }

    static KeyCode Key(List<string> w, int i)
    {
        if (!Enum.TryParse(Word(w, i), out KeyCode key))
        {
            throw new FormatException($"unknown key '{w[i]}'");
        }
        return key;
    }

    static GameObject Find(List<string> w, int i)
    {
        string name = Word(w, i);
        GameObject found = Host.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? Host.Objects.FirstOrDefault(o => o.name == name);
        if (found == null)
        {
            throw new ArgumentException($"no object '{name}' in scene {SceneManager.GetActiveScene().name}");
        }
        return found;
    }

    // Calls a public method, as a UI button, an animation event or a timeline signal does.
    static void Call(GameObject target, string method, string argument)
    {
        foreach (Component c in target.GetComponents<Component>())
        {
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (argument == null ? 0 : 1));
            if (m != null)
            {
                object[] args = argument == null ? null : new[] { Convert.ChangeType(argument, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                m.Invoke(c, args);
                return;
            }
        }
        throw new ArgumentException($"{target.name} has no public method {method}" + (argument == null ? "()" : "(arg)"));
    }

    static void Show(GameObject o)
    {
        Transform t = o.transform;
        Console.WriteLine($"{o.name}: active {o.activeInHierarchy} (self {o.activeSelf}), position {t.position}, euler {t.eulerAngles}, scale {t.localScale}, tag {o.tag}, layer {o.layer}");
        foreach (Component c in o.GetComponents<Component>())
        {
            if (c is Transform)
            {
                continue;
            }
            List<string> parts = new List<string>();
            Type type = c.GetType();
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Describe(parts, f.Name, f.FieldType, f.GetValue(c));
            }
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.GetIndexParameters().Length == 0 && p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object) && p.DeclaringType != typeof(Behaviour))
                {
                    Describe(parts, p.Name, p.PropertyType, p.GetValue(c));
                }
            }
            // FMOD instances a script holds, public or not.
            foreach (FieldInfo f in type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (f.FieldType == typeof(FMOD.Studio.EventInstance))
                {
                    parts.Add($"{f.Name}={f.GetValue(c)}");
                }
            }
            if (type.GetMethod("ToString").DeclaringType == type)
            {
                parts.Add(c.ToString());
            }
            Console.WriteLine($"  {type.Name}: {string.Join("; ", parts)}");
        }
    }

    static void Describe(List<string> parts, string name, Type type, object value)
    {
        if (type.IsValueType || type == typeof(string))
        {
            parts.Add($"{name}={value}");
        }
        else if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            UnityEngine.Object o = value as UnityEngine.Object;
            parts.Add($"{name}={(!o ? "None" : o is Component || o is GameObject ? o.name : o.ToString())}");
        }
    }

    // One block of a sine tone, stereo at 48 kHz, through the master DSP chain.
    static void Mix(float hertz)
    {
        const int frames = 1024;
        const int channels = 2;
        float[] samples = new float[frames * channels];
        for (int i = 0; i < frames; i++)
        {
            float value = (float)Math.Sin(2 * Math.PI * hertz * i / 48000.0);
            samples[i * channels] = value;
            samples[i * channels + 1] = value;
        }
        FMODUnity.RuntimeManager.Mix(samples, channels);
    }
}
