using System;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share the one scene and the singletons' static fields.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test leaves the scene empty for the next one.
public abstract class SceneTest : IDisposable
{
    public void Dispose() => Engine.Quit();

    // What the action logs, to the console's output and error alike.
    protected static string Logged(Action action)
    {
        var writer = new StringWriter();
        TextWriter output = Console.Out, error = Console.Error;
        Console.SetOut(writer);
        Console.SetError(writer);
        try { action(); }
        finally
        {
            Console.SetOut(output);
            Console.SetError(error);
        }
        return writer.ToString();
    }
}
