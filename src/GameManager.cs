using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Prototype game instance script to hold the game mode
/// </summary>
public class GameManager : Manager {
	[HideInInspector] 
	public GameMode gameMode;
	public string Language { get; private set; } = "english";

	public delegate void LanguageChangedAction();
	public event LanguageChangedAction OnLanguageChanged;

	public bool IsPaused { get; private set; } = false;
	public bool IsFrozen { get; private set; } = false;
	public bool CanPause { get { return !IsPaused; } }

	public StoryManager Story { get; private set; }
	public SurvivalManager Survival { get; private set; }

	public Player Player { get; private set; }
	public CameraFollow CameraFollow { get; private set; }

	// Game Mode
	public enum GameMode {
		Survival,
		SearchAndDestroy,
		Story
	}

	public GameMode CurrentGameMode {
		get { return gameMode; }
	}

	// Game State
	public enum GameState {
		Playing,
		InMenus,
		Cinematic
	}
	public GameState CurrentGameState { get; internal set; }

	public string CurrentGameModeName {
		get
		{
			switch (gameMode)
			{
			case GameMode.SearchAndDestroy:
				return "Search and Destroy";
			case GameMode.Story:
				return "Story";
			case GameMode.Survival:
				return "Survival";
			default:
				return "Invalid Game Mode";
			}
		}
	}

	/// <summary>
	/// Status of the Survival Script
	/// </summary>
	public bool SurvivalActive
	{
		get
		{
			if (Survival != null)
				if (Survival.enabled)
					return true;
			return false;
		}
	}

	/// <summary>
	/// Status of the Story script 
	/// </summary>
	public bool StoryActive
	{
		get { return Story.enabled; }
	}

	
	// Awake is called before the game starts
	void Awake() {
	}

	// Use this for initialization
	void Start() {
	}

	// Update is called once per frame
	void Update() {

		// Pause Input
		if (Manager.InputInfo.GetButtonDown("Pause"))
		{
			// Pausing works only during play; otherwise the button unpauses only when the pause
			// panel is on top, so other menus stay open.
			if (!IsPaused && CurrentGameState == GameState.Playing)
			{
				Pause();
			}
			else if (Manager.UI.CurrentPanel == Manager.UI.PausedPanel)
			{
				Unpause();
			}
		}

		// Setting the game State
		if (Manager.UI.CurrentPanel != null && Manager.UI.CurrentPanel.name == "HUDPanel")
		{
			// The state follows the top panel: the HUD means playing and any other panel means
			// menus. With no panel, the last state is kept.
			CurrentGameState = GameState.Playing;
		}
		else if (Manager.UI.CurrentPanel != null && Manager.UI.CurrentPanel.name != "HUDPanel")
		{
			CurrentGameState = GameState.InMenus;
		}
	}

	// Get proper manager(s) for level scene
	protected override void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
	{
		// Story Manager in the game instance script
		Story = GetComponent<StoryManager>();


		// Survival Manager
		GameObject gameObject = GameObject.FindGameObjectWithTag("LevelManager");
		Survival = gameObject?.GetComponent<SurvivalManager>();

		GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
		this.Player = playerObject?.GetComponent<Player>();

		this.CameraFollow = Camera.main.gameObject.GetComponent<CameraFollow>();
		// The camera follows the player found in this load, or gets a null target if none is
		// tagged Player.
		this.CameraFollow?.ChangeTarget(Player?.transform);
	}

	// Unpause game if unloading scene
	protected override void OnLevelFinishedUnloading(Scene scene)
	{
		// This resets the time scale to 1 so the next scene does not start stopped.
		Unpause();
	}

	/// <summary>
	/// Pauses the game.
	/// </summary>
	public void Pause() {
		if (CanPause)
		{
			IsPaused = true;
			// This runs only when not already paused, so it never clears an active freeze.
			IsFrozen = false;
			Time.timeScale = 0;
			Manager.UI.MakePanel("paused");
		}
	}	

	/// <summary>
	/// Unpauses the game.
	/// </summary>
	public void Unpause() {
		IsPaused = false;
		IsFrozen = false;
		Time.timeScale = 1;
		if (Manager.UI.PausedPanel != null) Manager.UI.RemovePanel(Manager.UI.PausedPanel.gameObject.name);
	}

	/// <summary>
	/// Freezes the game.
	/// </summary>
	public void Freeze() {
		// Freeze also sets IsPaused, so CanPause is false and neither the button nor Pause() can
		// open the pause panel over a freeze.
		IsPaused = true;
		IsFrozen = true;
		Time.timeScale = 0;
	}

	/// <summary>
	/// Unfreezes the game.
	/// </summary>
	public void Unfreeze() {
		IsPaused = false;
		IsFrozen = false;
		Time.timeScale = 1;
	}

	/// <summary>
	/// Changes the gamemode and therefore starts that gamemode with its assets already loaded
	/// </summary>
	/// <param name="mode">Mode.</param>
	public void ChangeGameMode(GameMode mode) {
		this.gameMode = mode;
		HUDPanel hudPanel = GameObject.Find("HUDPanel")?.GetComponent<HUDPanel>();
		if (hudPanel != null) hudPanel.UpdateGameModeHUD();
	}

    public bool ChangeLanguage(string lang)
    {
        if (Manager.Files.IsLanguageSupported(lang))
        {
            Language = lang.ToLower();
			// Listeners run after Language is set, so they read the new lowercase value.
			OnLanguageChanged?.Invoke();
            return true;
        }
        return false;
    }
}
