/*
 * Base for every game test: its constructor wipes the static engine, event, pool and random state
 * and routes log lines and sound events into per-test lists, so each test starts from the same
 * world. Because that state is static, the assembly runs tests one at a time. Helpers advance the
 * engine by fixed frames, press keys, load scenes, find objects and compare vectors, angles and
 * floats within tolerances.
 */
using System.Collections.Generic;
using ELLATRA;
using ELLATRA.Utils;
using FMODUnity;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine for each test, with the log and the sounds captured.</summary>
public abstract class GameTest
{
    protected const float Dt = 1f / 30f;
    protected readonly List<string> Log = new List<string>(), Sounds = new List<string>();

    protected GameTest()
    {
        Engine.Reset();
        EventManager.Clean();
        ObjectPooling.ClearDatabase();
        // A fixed seed makes anything drawn from UnityEngine.Random repeat from run to run.
        UnityEngine.Random.InitState(1);
        Debug.Sink = Log.Add;
        RuntimeManager.Sink = Sounds.Add;
        Log.Clear();
    }

    protected static void Frames(int count, float dt = Dt)
    {
        for (int i = 0; i < count; i++) Engine.Frame(dt);
    }

    /// <summary>One key press: down for a frame, then released.</summary>
    protected static void Press(KeyCode key, int framesAfter = 0)
    {
        // The key is held for exactly one engine frame, so its effect is already visible when
        // Press returns, before any optional extra frames.
        Input.Press(key);
        Engine.Frame(Dt);
        Input.Release(key);
        Frames(framesAfter);
    }

    /// <summary>Loads a scene of the start (example/) as the game would.</summary>
    protected static void LoadScene(string name)
    {
        Program.RegisterScenes();
        Engine.LoadFirstScene(name);
        Frames(1);
    }

    protected static GameObject Obj(string name, float x = 0, float y = 0, string tag = "Untagged") =>
        new GameObject(name) { tag = tag, transform = { position = new Vector3(x, y, 0) } };

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f) =>
        Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, got {actual}");

    protected static void AssertNear(Quaternion expected, Quaternion actual) =>
        Assert.True(Quaternion.Angle(expected, actual) < 0.5f, $"expected {expected.eulerAngles}, got {actual.eulerAngles}");

    protected static void AssertNear(float expected, float actual, float tolerance = 0.01f) =>
        Assert.True(System.Math.Abs(expected - actual) < tolerance, $"expected {expected}, got {actual}");
}
