/*
 * Exercises UIManager's panels and their tie to GameManager's state. The tests cover pausing and
 * freezing, and making, opening, closing, removing, enabling and disabling panels by name. They
 * also cover Cancel handling that hands the selection back to the panel beneath, and the
 * confirmation panel's four ways of being answered. Tests that do not load Survival work from the
 * Title scene's MainMenuPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : GameTest
{
    [Fact]
    public void PauseStopsTimeAndTheStateFollowsTheTopPanelAndFreezeBlocksPause()
    {
        GameManager game = Manager.Game;
        Press("Pause");
        // In the menus Pause does nothing: the state stays InMenus and no paused panel is made.
        Assert.Equal(GameManager.GameState.InMenus, game.CurrentGameState);
        Assert.Null(Manager.UI.PausedPanel);

        LoadSurvival();
        Assert.Equal(GameManager.GameState.Playing, game.CurrentGameState);
        Press("Pause");
        // In play, Pause stops time, puts the paused panel on top and moves the state to InMenus;
        // a second Pause undoes all three and the panel is gone.
        Assert.True(game.IsPaused);
        Assert.Equal(0f, Time.timeScale);
        Assert.Same(Manager.UI.PausedPanel, Manager.UI.CurrentPanel);
        Assert.Equal(GameManager.GameState.InMenus, game.CurrentGameState);
        Press("Pause");
        Assert.False(game.IsPaused);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("PausedPanel"));
        Assert.Equal(GameManager.GameState.Playing, game.CurrentGameState);

        game.Freeze();
        Press("Pause");
        // Freezing also sets timeScale to 0, and while frozen Pause makes no panel; Unfreeze
        // restores time without leaving the game paused.
        Assert.True(game.IsFrozen);
        Assert.Equal(0f, Time.timeScale);
        Assert.Null(Find("PausedPanel"));
        game.Unfreeze();
        Assert.False(game.IsPaused);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PanelsAreMadeOpenedClosedRemovedEnabledAndDisabledByName()
    {
        UIManager ui = Manager.UI;
        GameObject menu = Find("MainMenuPanel");
        Button settings = Find("Btn_Settings").GetComponent<Button>();
        // An unknown name yields null rather than a panel.
        Assert.Null(ui.MakePanel("no such panel"));

        // A solo panel hides the open panels and brings them back.
        GameObject solo = ui.MakePanel("default");
        Assert.Same(solo, ui.CurrentPanel.gameObject);
        Assert.False(menu.activeSelf);
        ui.ClosePanel("DefaultPanel");
        Assert.False(solo.activeSelf);
        Assert.True(menu.activeSelf);
        ui.OpenPanel("DefaultPanel");
        Assert.True(solo.activeSelf);
        Assert.False(menu.activeSelf);
        ui.RemovePanel("DefaultPanel");
        // Unity destroys objects at the end of the frame, so a step is needed before Find can
        // return null.
        Host.Step();
        Assert.Null(Find("DefaultPanel"));
        Assert.True(menu.activeSelf);
        Assert.Same(menu, ui.CurrentPanel.gameObject);

        ui.DisablePanel("MainMenuPanel");
        // Disabling a panel turns off its buttons' interactable flag rather than hiding it.
        Assert.False(settings.interactable);
        ui.EnablePanel("MainMenuPanel");
        Assert.True(settings.interactable);

        // The last panel removed while its button is still selected
        Assert.NotNull(ui.EventSystem.currentSelectedGameObject);
        // Removing the only panel while one of its buttons is selected must leave CurrentPanel
        // null without throwing.
        ui.RemovePanel("MainMenuPanel");
        Host.Step();
        Assert.Null(ui.CurrentPanel);
    }

    [Fact]
    public void CancelRemovesTheTopPanelWhereAllowedAndFocusReturnsBelow()
    {
        LoadSurvival();
        Press("Pause");
        // A Cancel straight after pausing must not remove the paused panel either.
        Press("Cancel");
        Panel paused = Manager.UI.PausedPanel;
        Assert.Same(paused, Manager.UI.CurrentPanel);

        GameObject settingsButton = Find("Btn_PausedSettings");
        Host.Click(settingsButton);
        Assert.Same(Manager.UI.SettingsPanel, Manager.UI.CurrentPanel);
        // Opening settings moves the selection off the button that opened it, and closing settings
        // with Cancel hands it back to that button.
        Assert.NotSame(settingsButton, Manager.UI.EventSystem.currentSelectedGameObject);
        Press("Cancel");
        Assert.Null(Find("SettingsPanel"));
        Assert.Same(paused, Manager.UI.CurrentPanel);
        Assert.Same(settingsButton, Manager.UI.EventSystem.currentSelectedGameObject);

        // The paused panel refuses Cancel.
        Press("Cancel");
        Assert.Same(paused, Manager.UI.CurrentPanel);
        Assert.True(Manager.Game.IsPaused);
    }

    [Fact]
    public void ConfirmationPanelAnswersByClickSubmitAndCancel()
    {
        // Counts how many times the confirmation's yes action runs.
        int yes = 0;
        void Ask()
        {
            Manager.UI.MakeConfirmationPanel("Quit?", () => yes++);
            Host.Step();
        }

        // Each round makes a fresh panel, because every answer below removes it.
        Ask();
        Assert.Equal("Quit?", Find("Txt_Info").GetComponent<Text>().text);
        Host.Click(Find("Btn_Yes"));
        Assert.Equal(1, yes);
        Assert.Null(Find("ConfirmationPanel"));
        Ask();
        Host.Click(Find("Btn_No"));
        Assert.Equal(1, yes);
        Assert.Null(Find("ConfirmationPanel"));
        Ask();
        // Submit counts as yes and Cancel as no; either way the panel is removed and MainMenuPanel
        // is current again.
        Press("Submit");
        Assert.Equal(2, yes);
        Assert.Null(Find("ConfirmationPanel"));
        Ask();
        Press("Cancel");
        Assert.Equal(2, yes);
        Assert.Null(Find("ConfirmationPanel"));
        Assert.Equal("MainMenuPanel", Manager.UI.CurrentPanel.name);
    }
}
