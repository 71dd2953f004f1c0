using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's input settings, prefabs and two scenes ("Title" and "Survival"), built in code as the
/// project's settings, prefab and scene files would hold them, and registered with the stand-in.
/// </summary>
public static partial class Scenes
{
    // The input settings. "Fire_Gamepad" is left out on purpose: InputManager's wrappers fall back
    // to the plain name when a "_Gamepad" twin is missing from the settings, so that path runs.
    public static readonly string[] Buttons = { "Pause", "Pause_Gamepad", "Cancel", "Cancel_Gamepad", "Submit", "Submit_Gamepad", "Fire" };
    public static readonly string[] Axes =
    {
        "Horizontal", "Vertical", "Horizontal_Gamepad", "Vertical_Gamepad", "Horizontal_UI", "Vertical_UI",
        "Rotation_Horizontal_Gamepad", "Rotation_Vertical_Gamepad", "DPadVertical", "DPadHorizontal",
    };
    public static readonly string[] Names = { "Title", "Survival" };

    // What `show` reads in the scene built last
    public static StartButton Prompt;
    public static Animator TitleAnimator, ButtonGroupAnimator;
    public static CameraMapTraveller Traveller;
    public static HUDPanel Hud;

    static bool registered;

    public static void Register()
    {
        Host.DefineButtons(Buttons);
        Host.DefineAxes(Axes);
        if (registered)
        {
            return;
        }
        registered = true;

        MakePrefabs();
        Host.RegisterScene("Title", BuildTitle);
        Host.RegisterScene("Survival", BuildSurvival);
    }

    // The persistent manager object (Title's first object): kept across loads; a copy made by
    // loading Title again destroys itself.
    static void MakeManagers()
    {
        GameObject managers = new GameObject("Managers");
        managers.tag = "GameController";
        UIManager ui = managers.AddComponent<UIManager>();
        managers.AddComponent<InputManager>();
        managers.AddComponent<GameManager>();
        managers.AddComponent<FileManager>();
        managers.AddComponent<AudioManager>();
        // Story mode is not played yet, so its manager starts disabled and the HUD hides its group.
        managers.AddComponent<StoryManager>().enabled = false;

        ui.defaultPanelPrefab = defaultPanel;
        ui.confirmationPanelPrefab = confirmationPanel;
        ui.pausedPanelPrefab = pausedPanel;
        ui.settingsPanelPrefab = settingsPanel;
        ui.languageSelectionPanelPrefab = languagePanel;
        ui.survivalSummaryPanelPrefab = survivalSummaryPanel;
        ui.floatingHealthBarPrefab = floatingHealthBar;
        ui.floatingArmorBarPrefab = floatingArmorBar;
        ui.augmentInfoPrefab = augmentInfo;
        ui.buttonHintPrefabs = new UIManager.ButtonHintPrefabs
        {
            submit = HintSprites("Submit"),
            cancel = HintSprites("Cancel"),
            shoot = HintSprites("Shoot"),
            changeWeapon = HintSprites("ChangeWeapon"),
        };
    }

    static UIManager.ButtonHintPrefabs.ButtonGrouper HintSprites(string name) => new UIManager.ButtonHintPrefabs.ButtonGrouper
    {
        mouseAndKeyboard = Spr("Hint_" + name + "_Keyboard", 1, 1),
        gamepad = Spr("Hint_" + name + "_Gamepad", 1, 1),
    };

    static GameObject MakeCamera()
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0, 0, -10);
        Camera camera = go.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 5;
        return go;
    }

    // Screen-space canvas: its centre is the screen's centre.
    static GameObject MakeCanvas()
    {
        GameObject canvas = new GameObject("Canvas");
        SetRect(canvas, 640, 360, 1280, 720);
        return canvas;
    }

    static void BuildTitle()
    {
        MakeManagers();

        // The background that the camera drifts over, and the spots it jumps between
        GameObject background = new GameObject("Background");
        background.transform.position = new Vector3(0, 0, 10);
        SpriteRenderer backgroundRenderer = background.AddComponent<SpriteRenderer>();
        backgroundRenderer.sprite = Spr("Starfield", 60, 40);
        Vector3[] spotPositions = { new Vector3(-12, 6, 0), new Vector3(10, -5, 0), new Vector3(2, 12, 0) };
        Transform[] spots = new Transform[spotPositions.Length];
        for (int i = 0; i < spots.Length; i++)
        {
            spots[i] = new GameObject("Spot" + (i + 1)).transform;
            spots[i].position = spotPositions[i];
        }

        Traveller = MakeCamera().AddComponent<CameraMapTraveller>();
        Traveller.background = backgroundRenderer;
        Traveller.backgroundMaxAlpha = 0.8f;
        Traveller.backgroundFadeSpeed = 6f;
        Traveller.lingerTime = 2f;
        Traveller.travelSpeed = 0.5f;
        Traveller.spots = spots;

        // The main menu: the title, the prompt, and the button group that enters after it
        GameObject canvas = MakeCanvas();
        GameObject menu = Ui(canvas, "MainMenuPanel", 0, 0, 1280, 720);
        menu.tag = "Panel";
        Panel menuPanel = menu.AddComponent<Panel>();

        Text title = Label(menu, "Title", "SPACE SHOOTER", 0, 220, 600, 100);
        TitleAnimator = title.gameObject.AddComponent<Animator>();
        TitleAnimator.controller = titleController;

        GameObject group = Ui(menu, "ButtonGroup", 0, -20, 300, 200);
        ButtonGroupAnimator = group.AddComponent<Animator>();
        ButtonGroupAnimator.controller = buttonGroupController;
        Button settings = MakeButton(group, "Btn_Settings", "$title/settings", 0, 40, () => Manager.UI.MakePanel("settings"));
        Button language = MakeButton(group, "Btn_Language", "$title/language", 0, -30, () => Manager.UI.MakePanel("language selection"));
        Chain(settings, language);
        menuPanel.firstSelected = settings;

        Text prompt = Label(menu, "StartPrompt", "$title/prompt", 0, -220, 400, 50);
        Prompt = prompt.gameObject.AddComponent<StartButton>();
        Prompt.titleAnim = TitleAnimator;
        Prompt.buttonGrouperAnim = ButtonGroupAnimator;

        GameObject hint = Ui(menu, "SubmitHint", 240, -220, 40, 40);
        hint.AddComponent<Image>();
        hint.AddComponent<ButtonHint>().buttonName = "submit";

        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    // Survival relies on the manager object kept from Title.
    static void BuildSurvival()
    {
        // SurvivalManager places spawners and power-ups inside the threshold bounds.
        CameraFollow follow = MakeCamera().AddComponent<CameraFollow>();
        follow.followStyle = CameraFollow.FollowStyle.Threshold;
        follow.followSpeed = 3f;
        follow.thresholdBounds = new CameraFollow.ViewportBounds(0.2f, 0.2f, 0.2f, 0.2f);
        follow.immobileBounds = new CameraFollow.ViewportBounds(0.1f, 0.1f, 0.1f, 0.1f);

        GameObject playerObject = new GameObject("Player");
        playerObject.tag = "Player";
        AddBody(playerObject, 1f, actorController, 3f);
        Player player = playerObject.AddComponent<Player>();
        player.maxHealth = 100;
        player.maxArmor = 50;
        player.healthBarColor = new Color(0.2f, 0.9f, 0.3f);
        PlayerMove move = playerObject.AddComponent<PlayerMove>();
        move.moveSpeed = 15f;
        move.turnSpeed = 5f;
        PlayerCombat combat = playerObject.AddComponent<PlayerCombat>();
        combat.shots = new List<Combat.Shot> { Shot(playerBullet, 0), Shot(heavyBullet, 20, Spr("Icon_Heavy", 1, 1)) };
        combat.defaultPrimary = Shot(playerBullet, 0);
        combat.rateOfFire = 0.15f;
        combat.gunHeatDecrementAmount = 20f;
        combat.baseHeatIncrementAmount = 8f;

        GameObject level = new GameObject("LevelManager");
        level.tag = "LevelManager";
        SurvivalManager survival = level.AddComponent<SurvivalManager>();
        survival.maxNumberOfAliensAtOnce = 8;
        survival.spawnerPrefab = spawner;
        survival.bossSpawnerPrefab = bossSpawner;
        survival.spawnersPerWaveBaseRange = new Vector2(2, 4);
        survival.maxNumberOfSpawnersAtOnce = 3;
        survival.powerUpPrefabs = powerUps;
        survival.chanceToSpawnPowerUp = 20f;
        survival.maxNumberOfPowerUpsAtOnce = 2;

        MakeHud(MakeCanvas());
        new GameObject("EventSystem").AddComponent<EventSystem>();

        // A one-shot effect that removes itself once its particles are done
        GameObject effect = new GameObject("Explosion");
        effect.AddComponent<ParticleSystem>().duration = 1f;
        effect.AddComponent<OneShotParticleSystem>();
    }

    static void MakeHud(GameObject canvas)
    {
        GameObject panel = Ui(canvas, "HUDPanel", 0, 0, 1280, 720);
        panel.tag = "Panel";
        Hud = panel.AddComponent<HUDPanel>();
        Hud.healthHigh = new Color(0.2f, 0.9f, 0.3f);
        Hud.healthLow = new Color(0.9f, 0.2f, 0.2f);
        Hud.heatHigh = new Color(1f, 0.2f, 0f);
        Hud.heatLow = new Color(1f, 0.9f, 0.4f);

        // Top left: health (the slider Actor finds by name), armour, heat
        Hud.healthSlider = MakeSlider(panel, "Sldr_Health", -460, 320, 100, 100, Hud.healthHigh);
        Hud.armorSlider = MakeSlider(panel, "Sldr_Armor", -460, 295, 50, 50, new Color(0.3f, 0.5f, 1f));
        Hud.heatSlider = MakeSlider(panel, "Sldr_Heat", -460, 270, 100, 0, Hud.heatLow);
        Hud.healthCounter = Label(panel, "Txt_Health", "", -220, 320);
        Hud.armorCounter = Label(panel, "Txt_Armor", "", -220, 295);
        Hud.coolingTag = Label(panel, "Txt_Cooling", "COOLING", -220, 270);

        // Bottom left: the loaded shot and its ammo
        Hud.ammoBackground = AddImage(Ui(panel, "Img_AmmoBackground", -600, -320, 48, 48), Color.white);
        Hud.ammoIcon = AddImage(Ui(panel, "Img_AmmoIcon", -600, -320, 32, 32), Color.white);
        Hud.ammoSlider = MakeSlider(panel, "Sldr_Ammo", -460, -320, 100, 100, Color.white);

        // Top right: credits and metal; right: the augments
        Hud.creditsCounter = Label(panel, "Txt_Credits", "0", 520, 320);
        Hud.metalCounter = Label(panel, "Txt_Metal", "0", 520, 295);
        Hud.augmentsContent = Ui(panel, "AugmentsContent", 560, 200, 120, 300);
        Hud.augmentsContent.AddComponent<VerticalLayout>();

        // Top centre: the boss
        Hud.bossGrouper = Ui(panel, "BossGrouper", 0, 290, 400, 80);
        Hud.bossNameTag = Label(Hud.bossGrouper, "Txt_BossName", "", 0, 25, 400, 30);
        Hud.bossHealthSlider = MakeSlider(Hud.bossGrouper, "Sldr_BossHealth", 0, 0, 100, 100, new Color(0.8f, 0.2f, 0.2f), 400, 16);
        Hud.bossArmorSlider = MakeSlider(Hud.bossGrouper, "Sldr_BossArmor", 0, -20, 100, 100, new Color(0.3f, 0.5f, 1f), 400, 10);

        // Bottom centre: the survival wave; UpdateGameModeHUD writes the label's localized part.
        Hud.survivalGrouper = Ui(panel, "SurvivalGrouper", 0, -300, 600, 100);
        Hud.survivalWaveTag = Label(Hud.survivalGrouper, "Txt_Wave", "Wave: 0", 0, 30);
        Hud.survivalWaveProgressSlider = MakeSlider(Hud.survivalGrouper, "Sldr_WaveProgress", 0, 5, 1, 0, Color.white, 400, 12);
        Hud.totalSpawnersDestroyedCounter = Label(Hud.survivalGrouper, "Txt_SpawnersDestroyed", "0", -150, -25);
        Hud.totalEnemiesKilledCounter = Label(Hud.survivalGrouper, "Txt_EnemiesKilled", "0", 150, -25);

        Hud.storyGrouper = Ui(panel, "StoryGrouper", 0, -300, 600, 100);
    }
}
