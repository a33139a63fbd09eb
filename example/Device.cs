using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

/// <summary>
/// The phone around the game: its screen, a finger on it, time passing, the app going to the
/// background. Frames run only while a command needs them, in real time when RealTime is set.
/// </summary>
public static class Device
{
    public static bool RealTime;
    static Stopwatch clock;
    static long framesRun;

    /// <summary>Starts the game as the Unity player does: the first scene, "intro".</summary>
    public static void Start(string dataPath)
    {
        Host.DataPath = dataPath;
        Scenes.Register();
        Host.LoadScene("intro");
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Frame(null);
    }

    public static void Wait(float seconds)
    {
        Frames(Mathf.RoundToInt(seconds * 60f));
    }

    /// <summary>A finger touches the object and lifts on the next frame.</summary>
    public static bool Tap(string name)
    {
        Vector2 p;
        if (!Locate(name, out p))
            return false;
        Frame(new Touch { fingerId = 0, position = p, phase = TouchPhase.Began, tapCount = 1 });
        Frame(new Touch { fingerId = 0, position = p, phase = TouchPhase.Ended, tapCount = 1 });
        return true;
    }

    /// <summary>A finger touches the object ("screen": a point off the UI), moves by dx, dy over ten frames, and lifts.</summary>
    public static bool Drag(string name, float dx, float dy)
    {
        Vector2 p;
        if (name == "screen")
            p = new Vector2(Screen.width / 2f, Screen.height / 2f);
        else if (!Locate(name, out p))
            return false;
        const int steps = 10;
        Vector2 start = p;
        Frame(new Touch { fingerId = 0, position = p, phase = TouchPhase.Began });
        for (int i = 1; i <= steps; i++)
        {
            Vector2 next = start + new Vector2(dx, dy) * i / steps;
            Frame(new Touch { fingerId = 0, position = next, deltaPosition = next - p, phase = TouchPhase.Moved });
            p = next;
        }
        Frame(new Touch { fingerId = 0, position = p, phase = TouchPhase.Ended });
        return true;
    }

    /// <summary>The screen: each active text label on it as "NAME: text".</summary>
    public static List<string> Show()
    {
        List<string> lines = new List<string>();
        foreach (GameObject go in Host.Objects)
        {
            tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
            if (text != null && go.activeInHierarchy && OnScreen(go.transform.position))
                lines.Add(go.name + ": " + text.text);
        }
        return lines;
    }

    /// <summary>Answers the open native dialog.</summary>
    public static bool Answer(bool yes)
    {
        bool answered = MobileNativeDialog.Answer(yes ? MNDialogResult.YES : MNDialogResult.NO);
        Frame(null);
        return answered;
    }

    public static void Pause()
    {
        Host.Pause(true);
    }

    public static void Resume()
    {
        Host.Pause(false);
        Frame(null);
    }

    /// <summary>The active object of that name (an inactive one if none is active).</summary>
    public static GameObject Find(string name)
    {
        GameObject found = null;
        foreach (GameObject go in Host.Objects)
        {
            if (go.name != name)
                continue;
            if (go.activeInHierarchy)
                return go;
            if (found == null)
                found = go;
        }
        return found;
    }

    /// <summary>Where the object is on the screen, if a finger can reach it there.</summary>
    static bool Locate(string name, out Vector2 point)
    {
        point = Vector2.zero;
        GameObject go = Find(name);
        if (go == null || !go.activeInHierarchy)
        {
            Console.WriteLine("(no " + name + " on the screen)");
            return false;
        }
        point = ToScreen(go.transform.position);
        if (!OnScreen(go.transform.position))
        {
            Console.WriteLine("(" + name + " is off the screen)");
            return false;
        }
        return true;
    }

    /// <summary>Through the UI camera, which maps world units one to one onto pixels.</summary>
    static Vector2 ToScreen(Vector3 world)
    {
        foreach (GameObject o in Host.Objects)
            if (o.GetComponent<tk2dCamera>() != null && o.activeInHierarchy)
                return o.GetComponent<Camera>().WorldToScreenPoint(world);
        return new Vector2(world.x + Screen.width / 2f, world.y + Screen.height / 2f);
    }

    static bool OnScreen(Vector3 world)
    {
        Vector2 p = ToScreen(world);
        return p.x >= 0f && p.y >= 0f && p.x <= Screen.width && p.y <= Screen.height;
    }

    static void Frame(Touch? touch)
    {
        if (touch.HasValue)
            Host.SetTouches(touch.Value);
        Host.Frame();
        if (!RealTime)
            return;
        if (clock == null)
            clock = Stopwatch.StartNew();
        framesRun++;
        long due = framesRun * 1000 / 60 - clock.ElapsedMilliseconds;
        if (due > 0)
            Thread.Sleep((int)due);
    }
}
