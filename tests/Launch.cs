using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One launch of the game, as the example program starts it, on a saved-data folder of its own.
/// The game keeps its state in static fields, as a Unity game does; each launch first puts them
/// back as a fresh process has them, so launches in one test run don't see each other.
/// </summary>
public sealed class Launch : IDisposable
{
    static List<KeyValuePair<FieldInfo, object>> statics;

    public readonly string DataPath;
    readonly StringBuilder output = new StringBuilder();
    readonly TextWriter console;

    /// <summary>Starts the game; `saved` runs first, with PlayerPrefs on the new folder, to make the device's saved data.</summary>
    public Launch(Action saved = null, string dataPath = null)
    {
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "sniper-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        console = Console.Out;
        Console.SetOut(TextWriter.Synchronized(new StringWriter(output)));
        FreshProcess();
        Host.DataPath = DataPath;
        if (saved != null)
            saved();
        Device.Start(DataPath);
    }

    /// <summary>The same device launched again: its saved data kept.</summary>
    public Launch Again()
    {
        Dispose();
        return new Launch(null, DataPath);
    }

    /// <summary>What the console showed: log lines and the native popups.</summary>
    public string Output { get { lock (output) return output.ToString(); } }

    public string Label(string name)
    {
        GameObject go = Device.Find(name);
        return go == null ? null : go.GetComponent<tk2dTextMesh>().text;
    }

    public T Get<T>(string name) where T : Component { return Device.Find(name).GetComponent<T>(); }

    /// <summary>Runs frames until the condition holds, at most `seconds` of them.</summary>
    public bool WaitFor(Func<bool> condition, float seconds = 10f)
    {
        for (int i = 0; i < seconds * 60f; i++)
        {
            if (condition())
                return true;
            Device.Frames(1);
        }
        return condition();
    }

    /// <summary>Lets the sign-in, which answers on a task thread, settle first, so that its answer doesn't reach the next launch.</summary>
    public void Dispose()
    {
        Soomla.Store.Example.AnonymousLogin login = null;
        foreach (GameObject go in Host.Objects)
            login = login ?? go.GetComponent<Soomla.Store.Example.AnonymousLogin>();
        System.Threading.SpinWait.SpinUntil(() => login == null || Field(login, "_loginManager") == null
            || SocialGlobalVar.isLoggedIn || (bool)Field(login, "forceLogin"), 1000);
        Console.SetOut(console);
    }

    /// <summary>A private field of a game object's component, for what the screen doesn't print.</summary>
    public static object Field(object target, string name)
    {
        return Build.Field(target, name).GetValue(target);
    }

    static void FreshProcess()
    {
        if (statics == null)
        {
            statics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type t in typeof(Host).Assembly.GetTypes())
            {
                if (t.ContainsGenericParameters)
                    continue;
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly)
                        statics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
            }
        }
        foreach (KeyValuePair<FieldInfo, object> s in statics)
        {
            // a collection that starts empty starts empty again
            IEnumerable items = s.Value as IEnumerable;
            bool empty = items != null && !(s.Value is string) && !(s.Value is Array) && !items.GetEnumerator().MoveNext();
            s.Key.SetValue(null, empty ? Activator.CreateInstance(s.Value.GetType()) : s.Value);
        }
    }
}
