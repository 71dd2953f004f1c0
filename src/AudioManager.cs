using UnityEngine;

/// <summary>
/// Holds the audio settings; the master volume is the volume of the listener.
/// </summary>
public class AudioManager : Manager
{
    public float MasterVolume { get { return masterVolume; } set { masterVolume = value; AudioListener.volume = value; } }
    public float MusicVolume { get; set; } = 1;
    public float SoundVolume { get; set; } = 1;
    public bool MusicOn { get; set; } = true;
    public bool SoundOn { get; set; } = true;

    private float masterVolume = 1;

    // Hides Manager's Awake, which FileManager runs for the manager object.
    void Awake()
    {
    }
}
