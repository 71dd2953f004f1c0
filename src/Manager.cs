using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base for all managers; the first instance survives scene loads and publishes the sibling
/// components as static accessors.
/// </summary>
public class Manager : MonoBehaviour
{
    // Singletons
    static Manager instance;

    // Properties
    public static UIManager UI { get; private set; }
    public static InputManager InputInfo { get; private set; }
    public static GameManager Game { get; private set; }
    public static FileManager Files { get; private set; }
    public static AudioManager Audio { get; private set; }

    protected virtual void OnEnable()
    {
        // Tell our delegate function to be called when a scene has been loaded
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
        SceneManager.sceneUnloaded += OnLevelFinishedUnloading;
    }

    protected virtual void OnDisable()
    {
        // Tell our delegate to stop being called when a scene is loaded when our script is being destroyed
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
        SceneManager.sceneUnloaded -= OnLevelFinishedUnloading;
    }

    // Should not be overriden
    void Awake()
    {
        // Singleton setup
        if (instance == null)
        {
            // This is the only instance of our manager, so set our singleton reference
            instance = this;

            // Call DontDestroyOnLoad on this instance to ensure it's not destroyed when we change scenes
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            // There's already another instance of this class, so destroy this one.
            // This will add a scene's manager class if the persistant manager was not included in the scene
            Destroy(gameObject);
            // Returning here keeps the duplicate from overwriting the static accessors with
            // components that are about to be destroyed.
            return;
        }

        // This is both statically and publically available information. It gives all managers access
        //  to a particular manager type
        UI = GetComponent<UIManager>();
        // These read components on the surviving object, so every manager type must sit on that
        // same GameObject.
        InputInfo = GetComponent<InputManager>();
        Game = GetComponent<GameManager>();
        Files = GetComponent<FileManager>();
        Audio = GetComponent<AudioManager>();
    }

    /// <summary>
    /// This function is called any time SceneManager.LoadLevelAsync() or SceneManager.LoadLevel() is finished loading a scene. 
    /// </summary>
    /// <param name="scene">The scene being loaded</param>
    /// <param name="mode"></param>
    protected virtual void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
    }

    protected virtual void OnLevelFinishedUnloading(Scene scene)
    {
    }

    public static int RandomIntFromRange(Vector2 range)
    {
        // The int overload excludes the upper bound: a range of (2, 5) yields 2, 3 or 4. Fractions
        // are truncated first.
        return UnityEngine.Random.Range((int)range.x, (int)range.y);
    }

    /// <summary>
    /// The float overload includes both ends.
    /// </summary>
    public static float RandomFloatFromRange(Vector2 range)
    {
        return UnityEngine.Random.Range(range.x, range.y);
    }
}
