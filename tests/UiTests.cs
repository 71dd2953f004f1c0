/*
 * Covers the menus outside play: the title screen's start and camera drift, live audio settings
 * and Revert, the language list driven by controller, the HUD wave label's translation, and the
 * HUD groups that follow the game mode. Text checks compare displayed strings, so they depend on
 * the english and spanish language files.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : GameTest
{
    [Fact]
    public void AnyKeyStartsTheTitleAndTheCameraDriftsFadesJumpsAndFadesIn()
    {
        // Pressing and releasing Space over two frames starts the title: the two animators enter
        // Move and Enter, and the start prompt is gone.
        Host.SetKey(KeyCode.Space, true);
        Host.Step();
        Host.SetKey(KeyCode.Space, false);
        Host.Step();
        Assert.Equal("Move", Scenes.TitleAnimator.CurrentStateName);
        Assert.Equal("Enter", Scenes.ButtonGroupAnimator.CurrentStateName);
        Assert.Null(Find("StartPrompt"));

        CameraMapTraveller traveller = Scenes.Traveller;
        SpriteRenderer background = traveller.background;
        Vector3 last = traveller.transform.position;
        Host.Step();
        Assert.NotEqual(last, traveller.transform.position);
        // The background starts at alpha 0.8 while the camera moves on each frame.
        Assert.Equal(0.8f, background.color.a, 3);

        // Lingers 2 s, fades out, then jumps to a spot and fades back in.
        StepUntil(() => background.color.a < 0.7f);
        // Fading only starts once Time.time has reached 2 seconds.
        Assert.True(Time.time >= 2f);
        StepUntil(() => background.color.a <= 0.005f);
        last = traveller.transform.position;
        Host.Step();
        // After the fade, the camera moves more than 1 unit in one frame and lands on the x and y
        // of one of the traveller's spots, then fades back to about 0.8.
        Assert.True((traveller.transform.position - last).magnitude > 1f);
        Vector3 spot = traveller.transform.position;
        Assert.Contains(traveller.spots, s => s.position.x == spot.x && s.position.y == spot.y);
        StepUntil(() => background.color.a >= 0.795f);
    }

    [Fact]
    public void SettingsApplyAudioLiveAndRevertRestoresThem()
    {
        Host.Click(Find("Btn_Settings"));
        SettingsPanel.Audio audio = Manager.UI.SettingsPanel.audioSettings;
        // Setting a slider's value raises its change event, so the audio manager and
        // AudioListener.volume change at once with no apply step.
        audio.masterVolumeSlider.value = 0.25f;
        audio.soundVolumeSlider.value = 0.5f;
        Host.Click(audio.musicMuteToggle.gameObject);
        Assert.Equal(0.25f, Manager.Audio.MasterVolume);
        Assert.Equal(0.25f, AudioListener.volume);
        Assert.Equal(0.5f, Manager.Audio.SoundVolume);
        Assert.False(Manager.Audio.MusicOn);
        Assert.True(Manager.Audio.SoundOn);
        // Muting music greys out its volume slider while sound stays on.
        Assert.False(audio.musicVolumeSlider.interactable);

        // Revert brings every audio value back to 1 and on, and unticks the mute toggle.
        Host.Click(Find("Btn_Revert"));
        Host.Step();
        Assert.Equal(1f, Manager.Audio.MasterVolume);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(1f, Manager.Audio.SoundVolume);
        Assert.True(Manager.Audio.MusicOn);
        Assert.False(audio.musicMuteToggle.isOn);
    }

    [Fact]
    public void LanguagePanelListsTheFilesAndPickingOneByControllerRetranslates()
    {
        Host.Click(Find("Btn_Language"));
        // After three steps, the list holds one button per language, english then spanish, with
        // the first selected.
        Host.Step(3);
        Button[] buttons = ((LanguageSelectionPanel)Manager.UI.CurrentPanel).scrollViewContent.GetComponentsInChildren<Button>();
        Assert.Equal(new[] { "english", "spanish" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
        Assert.Same(buttons[0].gameObject, Manager.UI.EventSystem.currentSelectedGameObject);

        // Holding Vertical_UI at -1 for one frame moves the selection down to the second button.
        Host.SetAxis("Vertical_UI", -1);
        Host.Step();
        Host.SetAxis("Vertical_UI", 0);
        Assert.Same(buttons[1].gameObject, Manager.UI.EventSystem.currentSelectedGameObject);
        Press("Submit");
        // Submitting it switches the language and re-translates UI already open, such as the
        // Settings button.
        Assert.Equal("spanish", Manager.Game.Language);
        Assert.Equal("Ajustes", Find("Btn_Settings").GetComponentInChildren<Text>().text);
        Press("Cancel");
        Assert.Null(Find("LanguageSelectionPanel"));
        // Cancel closes the list, and the selection returns to the button that opened it.
        Assert.Same(Find("Btn_Language"), Manager.UI.EventSystem.currentSelectedGameObject);
    }

    [Fact]
    public void HudWaveLabelFollowsTheLanguageAndAMissingLanguageIsRefused()
    {
        LoadSurvival();
        Text wave = Scenes.Hud.survivalWaveTag;
        Assert.Equal("Wave: 1", wave.text);
        // An unknown language is refused and english stays, while Spanish with a capital letter is
        // accepted.
        Assert.False(Manager.Game.ChangeLanguage("klingon"));
        Assert.Equal("english", Manager.Game.Language);
        Assert.True(Manager.Game.ChangeLanguage("Spanish"));
        // The wave label updates on the next step and keeps the number.
        Host.Step();
        Assert.Equal("Oleada: 1", wave.text);
    }

    [Fact]
    public void ChangeGameModeUpdatesTheHudGroupsAndTheModeName()
    {
        LoadSurvival();
        HUDPanel hud = Scenes.Hud;
        // The mode components are swapped by hand before ChangeGameMode, which switches the HUD
        // groups and the mode name.
        Survival.enabled = false;
        Manager.Game.Story.enabled = true;
        Manager.Game.ChangeGameMode(GameManager.GameMode.Story);
        Assert.False(hud.survivalGrouper.activeSelf);
        Assert.True(hud.storyGrouper.activeSelf);
        Assert.Equal("Story", Manager.Game.CurrentGameModeName);

        Survival.enabled = true;
        Manager.Game.Story.enabled = false;
        Manager.Game.ChangeGameMode(GameManager.GameMode.Survival);
        Assert.True(hud.survivalGrouper.activeSelf);
        Assert.False(hud.storyGrouper.activeSelf);
        Assert.Equal("Survival", Manager.Game.CurrentGameModeName);
    }
}
