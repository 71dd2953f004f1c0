/*
 * Checks that every manager is published through Manager, with the game and UI managers on one
 * game object, and that the same GameManager persists across loading Survival and then Title with
 * only one GameController-tagged object left.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ManagerTests : GameTest
{
    [Fact]
    public void ManagersArePublishedAndSurviveSceneLoadsWhileASecondCopyDestroysItself()
    {
        GameManager game = Manager.Game;
        Assert.NotNull(Manager.UI);
        Assert.NotNull(Manager.InputInfo);
        Assert.NotNull(Manager.Files);
        Assert.NotNull(Manager.Audio);
        Assert.Same(game.gameObject, Manager.UI.gameObject);

        LoadSurvival();
        Assert.Same(game, Manager.Game);
        Assert.NotNull(Manager.Game.Player);

        SceneManager.LoadScene("Title");
        Host.Step();
        Assert.Same(game, Manager.Game);
        // Unity's overloaded != also fails for a destroyed object, which Assert.Same alone would
        // not catch.
        Assert.True(game != null);
        Assert.Single(GameObject.FindGameObjectsWithTag("GameController"));
    }
}
