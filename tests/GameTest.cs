using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a clean engine, empty PlayerPrefs and the game's static state as
/// at launch, then loads the scene where its job starts through the example's scene table.</summary>
public abstract class GameTest : System.IDisposable
{
    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Random.InitState(1);
        Engine.SceneBuilder = Scenes.Build;
        AppConfigs.levelNum = 5;
        AppConfigs.levelCount = 0;
        AppConfigs.isFinish = false;
        AppConfigs.showParticle = false;
        LoadingSceneManager.nextScene = "map";
        LoadingSceneManager.time = 4.8f;
    }

    /// <summary>The engine logs a script's exception and goes on, as Unity does; a test fails on one.</summary>
    public void Dispose()
    {
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception") || l.StartsWith("Warning: DOTween callback"));
    }

    /// <summary>Loads the scene and runs a few frames: its scripts start and its art is loaded.</summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Run(0.05f);
    }

    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

    protected static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, "no active object at " + path);
        return go;
    }

    protected static bool Logged(string line)
    {
        return Engine.Log.Any(l => l.Contains(line));
    }

    /// <summary>Runs frames until the scene is active, at most the given seconds, then one more so its
    /// scripts start.</summary>
    protected static void RunUntilScene(string scene, float seconds = 20)
    {
        for (float t = 0; t < seconds && Scene != scene; t += 1f / 60f) Engine.Frame();
        Assert.Equal(scene, Scene);
        Engine.Frame();
    }
}
