/*
 * Settings screen organised as named tabs, of which only 'Audio' is handled. SwitchTab hides the
 * current tab's content, shows the target, loads the audio manager's values into the controls and
 * snapshots them. While the Audio tab is active, Update pushes the controls into Manager.Audio
 * every frame, so changes apply immediately. It also locks and dims any volume slider whose mute
 * toggle is on. RevertSettings writes the snapshot back and re-runs SwitchTab to reload the
 * controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanel : Panel
{
    [System.Serializable]
    public class Audio
    {
        /// <summary>
        /// Must match the "Audio" case labels in the switch statements.
        /// </summary>
        public string TabName { get; private set; } = "Audio";
        public GameObject audioContent;
        public Slider masterVolumeSlider;
        public Slider musicVolumeSlider;
        public Slider soundVolumeSlider;
        public Toggle musicMuteToggle;
        public Toggle soundMuteToggle;
    }

    private Slider MasterVolume { get { return audioSettings.masterVolumeSlider; } }
    private Slider MusicVolume { get { return audioSettings.musicVolumeSlider; } }
    private Slider SoundVolume { get { return audioSettings.soundVolumeSlider; } }
    private Toggle MuteMusic { get { return audioSettings.musicMuteToggle; } }
    private Toggle MuteSound { get { return audioSettings.soundMuteToggle; } }

    /// <summary>
    /// Null until Start calls SwitchTab, and a null switch value matches no case.
    /// </summary>
    string activeTab;

    float masterVolumeStart, musicVolumeStart, soundVolumeStart;
    bool musicMuteStart, soundMuteStart;

    protected override void Awake()
    {
        base.Awake();
    }
    protected override void Start()
    {
        base.Start();

        SwitchTab(audioSettings.TabName);
    }

    private void Update()
    {
        switch (activeTab)
        {
            case "Audio":
                audioTab.color = contentBackground.color;

                // Keeps all three volumes in a 0 to 1 range whatever the inspector sets.
                MasterVolume.maxValue = SoundVolume.maxValue = MusicVolume.maxValue = 1;

                MusicVolume.interactable = !MuteMusic.isOn;
                SoundVolume.interactable = !MuteSound.isOn;

                Image musicVolumeFill = MusicVolume.fillRect.GetComponent<Image>();
                Image soundVolumeFill = SoundVolume.fillRect.GetComponent<Image>();
                // Only the alpha changes: 0.5 while muted and 1 otherwise, keeping the fill's RGB.
                musicVolumeFill.color = (MuteMusic.isOn) ? new Color(musicVolumeFill.color.r, musicVolumeFill.color.g, musicVolumeFill.color.b, 0.5f) :
                                                           new Color(musicVolumeFill.color.r, musicVolumeFill.color.g, musicVolumeFill.color.b, 1f);
                soundVolumeFill.color = (MuteSound.isOn) ? new Color(soundVolumeFill.color.r, soundVolumeFill.color.g, soundVolumeFill.color.b, 0.5f) :
                                                           new Color(soundVolumeFill.color.r, soundVolumeFill.color.g, soundVolumeFill.color.b, 1f);

                // Written every frame, so the snapshot taken in SwitchTab is the only way back to
                // earlier values.
                Manager.Audio.MasterVolume = MasterVolume.value;
                Manager.Audio.MusicVolume = MusicVolume.value;
                Manager.Audio.SoundVolume = SoundVolume.value;
                // The mute toggles map inverted onto the On flags, so a checked music mute sets
                // MusicOn to false.
                Manager.Audio.MusicOn = !MuteMusic.isOn;
                Manager.Audio.SoundOn = !MuteSound.isOn;
                break;
        }
    }

    private void SwitchTab(string targetTabName)
    {
        // Close panel that's currently open.
        switch (activeTab)
        {
            case "Audio":
                audioSettings.audioContent.SetActive(false);
                break;
        }

        // Assign new tab as the active tab.
        activeTab = targetTabName;
        switch (activeTab)
        {
            case "Audio":
                audioSettings.audioContent.SetActive(true);

                // Load current settings and store them in case the player wants to revert.
                MasterVolume.value = masterVolumeStart = Manager.Audio.MasterVolume;
                MusicVolume.value = musicVolumeStart = Manager.Audio.MusicVolume;
                SoundVolume.value = soundVolumeStart = Manager.Audio.SoundVolume;
                MuteMusic.isOn = musicMuteStart = !Manager.Audio.MusicOn;
                MuteSound.isOn = soundMuteStart = !Manager.Audio.SoundOn;
                break;
        }
    }

    /// <summary>
    /// Revert settings to their previous settings.
    /// </summary>
    public void RevertSettings()
    {
        switch (activeTab)
        {
            case "Audio":
                Manager.Audio.MasterVolume = masterVolumeStart;
                Manager.Audio.MusicVolume = musicVolumeStart;
                Manager.Audio.SoundVolume = soundVolumeStart;
                Manager.Audio.MusicOn = !musicMuteStart;
                Manager.Audio.SoundOn = !soundMuteStart;
                break;
        }

        // Hides and reshows the same tab, which reloads the controls from the restored values and
        // retakes the snapshot.
        SwitchTab(activeTab);
    }
    
    public Image contentBackground;
    [Tooltip("The whole button that makes up the audio tab button.")]
    public Image audioTab;
    public Audio audioSettings;
}
