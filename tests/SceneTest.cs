using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene for the whole process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the classroom as the start does, runs it frame by frame, unloads it after each test.</summary>
public abstract class SceneTest : IDisposable
{
    protected const float Step = 0.01f;

    protected readonly Classroom room = Classroom.Build();

    protected SceneTest() { Engine.RunFrame(Step); }

    public void Dispose() { Engine.UnloadScene(); }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Step); i++)
            Engine.RunFrame(Step);
    }

    /// <summary>Runs frames until done holds, failing past maxSeconds; gives the time it took.</summary>
    protected static float RunUntil(Func<bool> done, float maxSeconds)
    {
        float elapsed = 0;
        while (!done())
        {
            Assert.True(elapsed < maxSeconds, "not reached within " + maxSeconds + " s");
            Engine.RunFrame(Step);
            elapsed += Step;
        }
        return elapsed;
    }

    protected static void Press(KeyCode key)
    {
        Engine.PressKey(key);
        Engine.RunFrame(Step);
    }

    protected static string Clip(LWFSprite sprite)
    {
        return sprite.currentAnimationClip == null ? null : sprite.currentAnimationClip.animInfo.animation;
    }

}

public static class Log
{
    /// <summary>What the action prints, where Debug writes.</summary>
    public static string Of(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }
}
