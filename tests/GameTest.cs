using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, as in Unity, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh load of the Title scene, as the program does, and fails if the
/// game threw anywhere while it ran.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Scenes.Register();
        Host.Reset();
        UnityEngine.Random.InitState(1);
        SceneManager.LoadScene("Title");
        Host.Step();
    }

    public virtual void Dispose()
    {
        Assert.Empty(Host.Errors);
    }

    protected static Player Player { get { return Manager.Game.Player; } }
    protected static SurvivalManager Survival { get { return Manager.Game.Survival; } }

    protected static void LoadSurvival()
    {
        SceneManager.LoadScene("Survival");
        Host.Step(2);
    }

    protected static void Press(string button)
    {
        Host.SetButton(button, true);
        Host.Step();
        Host.SetButton(button, false);
        Host.Step();
    }

    protected static void Hold(string button, int frames)
    {
        Host.SetButton(button, true);
        Host.Step(frames);
        Host.SetButton(button, false);
    }

    protected static void StepUntil(Func<bool> condition, int maxFrames = 3600)
    {
        for (int i = 0; i < maxFrames && !condition(); i++)
        {
            Host.Step();
        }
        Assert.True(condition());
    }

    protected static T Spawn<T>(GameObject prefab, Vector3 position) where T : Component
    {
        return UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<T>();
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }
}
