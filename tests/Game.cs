using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the scene that the player builds, on an empty engine, and keeps Debug's lines.</summary>
public abstract class Game
{
    protected readonly List<string> Log = new List<string>();

    protected Game(string joystick = "fixed")
    {
        Engine.Reset();
        Engine.Logged = Log.Add;
        GameSceneFile.Load(joystick);
        // The enemies spawned in the first frame start in the second.
        Engine.Step(2);
    }

    protected static GameObject Player => GameObject.Find("Player");

    /// <summary>Touches down at a screen point, drags to another and holds for the given frames.</summary>
    protected static void Drag(Vector2 from, Vector2 to, int frames = 1)
    {
        Engine.SetPointer(from, true);
        Engine.Step();
        Engine.SetPointer(to, true);
        Engine.Step(frames);
    }

    protected static void Release()
    {
        Engine.SetPointer(Engine.PointerPosition, false);
        Engine.Step();
    }

    protected static void Tap(Vector2 at)
    {
        Engine.SetPointer(at, true);
        Engine.Step();
        Release();
    }
}
