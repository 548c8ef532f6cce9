using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each launch of the app runs in a fresh load of the game, the host and the stand-ins, which keep
/// their state in statics as a process would: a test calls Isolate() first, and runs again in its
/// own launch; Relaunch starts the app anew on the same prefs file.
/// </summary>
public abstract class GameTest
{
    protected string prefs = Path.Combine(Path.GetTempPath(), "pinball-test-" + Guid.NewGuid() + ".json");
    readonly StringWriter output = new StringWriter();

    protected static GamePlay Game { get { return GamePlay.Instance; } }
    protected static SceneChanger Screens { get { return SceneChanger.Instance; } }

    class Launch : AssemblyLoadContext
    {
        public Launch() : base(true) { }

        protected override Assembly Load(AssemblyName name)
        {
            var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return new[] { "Game", "Stubs", "Example", "Tests" }.Contains(name.Name) ? LoadFromAssemblyPath(path) : null;
        }
    }

    /// <summary>True in the runner's own load, once the test has run in a launch of its own.</summary>
    protected bool Isolate([CallerMemberName] string test = null)
    {
        if (AssemblyLoadContext.GetLoadContext(GetType().Assembly) != AssemblyLoadContext.Default) return false;
        try
        {
            Relaunch(test);
        }
        finally
        {
            File.Delete(prefs);
        }
        return true;
    }

    /// <summary>Runs the named method of this test class in a new launch of the app on the same prefs file.</summary>
    protected void Relaunch(string method)
    {
        var launch = new Launch();
        var type = launch.LoadFromAssemblyPath(GetType().Assembly.Location).GetType(GetType().FullName);
        var test = Activator.CreateInstance(type);
        type.GetField("prefs", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(test, prefs);
        try
        {
            type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(test, null);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        finally
        {
            launch.Unload();
        }
    }

    /// <summary>Starts the app on the prefs file: the first scene is loaded, no frame has run.</summary>
    protected void Boot()
    {
        Console.SetOut(output);
        Host.Boot(prefs);
    }

    /// <summary>Starts the app, runs it to the menu, then runs the lines.</summary>
    protected string Start(params string[] lines)
    {
        Boot();
        return Run(new[] { "wait 3" }.Concat(lines).ToArray());
    }

    /// <summary>Runs typed lines and returns what they printed; none may print an error.</summary>
    protected string Run(params string[] lines)
    {
        int mark = output.GetStringBuilder().Length;
        foreach (var line in lines) Host.Execute(line);
        var printed = output.ToString().Substring(mark);
        Assert.DoesNotContain("[error]", printed);
        Assert.DoesNotContain("[host]", printed);
        return printed;
    }
}
