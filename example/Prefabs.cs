/*
 * Builds the game's prefabs once, in code, and stores them in static fields of Scenes. MakePrefabs
 * runs MakeControllers and MakeUIPrefabs first. It then makes the bullets, aliens, spawners, boss
 * parts and power-ups, each from helpers that add a body or trigger box, a sprite and a component,
 * then set its fields. Later prefabs hold references to earlier ones: the guns hold the bullets,
 * and the baby and spawner hold the alien prefabs. The UI helpers place centred rects in
 * parent-local pixels and link keyboard navigation with Chain. VerticalLayout restacks its direct
 * children every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The prefabs, built once in code as the game's prefab files would hold them, and the small
// helpers that the scenes share. Sprites are blank placeholders of a size in world units.
public static partial class Scenes
{
    // Animator controllers (shared by reference, as controller assets are)
    static AnimatorController actorController, babyController, titleController, buttonGroupController;

    // UI prefabs
    static GameObject defaultPanel, confirmationPanel, pausedPanel, settingsPanel, languagePanel, survivalSummaryPanel;
    static GameObject floatingHealthBar, floatingArmorBar, augmentInfo;

    // Level prefabs
    static GameObject spawner, bossSpawner, playerBullet, heavyBullet;
    /// <summary>
    /// The three power-up objects, in the order shot, augments, benefits (set at the end of
    /// MakePrefabs).
    /// </summary>
    static GameObject[] powerUps;

    /// <summary>
    /// Controllers come first because ActorPrefab reads them. Bullets and aliens come before the
    /// guns, spawners and boss parts that reference them.
    /// </summary>
    static void MakePrefabs()
    {
        MakeControllers();
        MakeUIPrefabs();

        // Bullets
        playerBullet = BulletPrefab("PlayerBullet", 10, 14, 1.5f, 0.2f);
        heavyBullet = BulletPrefab("HeavyBullet", 25, 9, 2f, 0.35f);
        // These two are locals: they are reached only through the shot power-up and through the
        // alien guns and heads.
        GameObject powerBullet = BulletPrefab("PowerBullet", 20, 18, 1.5f, 0.25f);
        GameObject alienBullet = BulletPrefab("AlienBullet", 5, 6, 2f, 0.2f);

        // Aliens: the normal one chases and fires, the speeder jitters then charges, the baby
        // metamorphoses into one of the other two.
        GameObject normal = ActorPrefab("AlienNormal", "Enemy", 0.8f, actorController, 1f);
        // AlienStats takes health, armour, minimum distance from the player, move speed and alert
        // distance. This alien has 20 health, no armour, keeps 2.5 units away, moves at 2 and
        // notices the player within 8.
        AlienStats(normal.AddComponent<AlienNormal>(), 20, 0, 2.5f, 2f, 8f);
        // A rateOfFireRange of (1, 2) and a range of 5; the shot uses the alien bullet with
        // maxAmmo 0.
        AlienGun(normal, alienBullet, new Vector2(1f, 2f), 5f);

        GameObject speeder = ActorPrefab("AlienSpeeder", "Enemy", 0.6f, actorController, 1f);
        AlienSpeeder speederScript = speeder.AddComponent<AlienSpeeder>();
        // A minimum distance of 0, unlike the normal alien's 2.5.
        AlienStats(speederScript, 10, 0, 0f, 6f, 8f);
        speederScript.secondsToPrepareForCharge = 1.5f;
        AlienGun(speeder, alienBullet, new Vector2(1.5f, 2.5f), 4f);

        GameObject baby = ActorPrefab("AlienBaby", "Enemy", 0.5f, babyController, 1f);
        // Only the baby's body collider is made a trigger; the other actors keep solid boxes.
        baby.GetComponent<BoxCollider2D>().isTrigger = true;
        AlienBaby babyScript = baby.AddComponent<AlienBaby>();
        // Zero move speed and zero minimum distance; only its alert distance of 8 matches the
        // others.
        AlienStats(babyScript, 10, 0, 0f, 0f, 8f);
        babyScript.timeUntilMetamorphoseRange = new Vector2(3f, 5f);
        babyScript.metamorphoseTimeRange = new Vector2(1f, 1.5f);
        // Holds the normal and speeder prefabs, which is why they are built before the baby.
        babyScript.possibleMetamorphoseResults = new[] { normal, speeder };
        // A range of 0, where the other alien guns have 4 to 6.
        AlienGun(baby, alienBullet, new Vector2(2f, 3f), 0f);

        // The spawner stands still (FreezeAll) and sends out its aliens.
        spawner = ActorPrefab("AlienSpawner", "Enemy", 1.2f, actorController, 1f);
        // Set after AddBody, which made the body with its drag only, so this replaces the default
        // constraints.
        spawner.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        AlienSpawner spawnerScript = spawner.AddComponent<AlienSpawner>();
        // Set field by field rather than through AlienStats, so distance, speed, alert distance
        // and default state keep the component's own defaults.
        spawnerScript.maxHealth = 60;
        spawnerScript.maxArmor = 20;
        spawnerScript.healthBarColor = new Color(0.8f, 0.2f, 0.8f);
        // It spawns from all three alien prefabs, with maxAliensPerSpawn set to 2.
        spawnerScript.aliens = new[] { normal, speeder, baby };
        spawnerScript.spawnWaitTime = 3f;
        spawnerScript.maxAliensPerSpawn = 2;
        spawnerScript.spawnSpeedRange = new Vector2(0.5f, 1.5f);

        // The boss: its stats come from the parts that Build puts on it.
        GameObject boss = ActorPrefab("AlienBoss", "Enemy", 2f, actorController, 2f);
        AlienStats(boss.AddComponent<AlienBoss>(), 300, 100, 3f, 1.5f, 20f);
        AlienGun(boss, alienBullet, new Vector2(1f, 1.5f), 6f);
        // A bare prefab: no body, sprite or tag, only the BossSpawner component and its part
        // lists.
        bossSpawner = Host.NewPrefab("BossSpawner");
        BossSpawner bossSpawnerScript = bossSpawner.AddComponent<BossSpawner>();
        bossSpawnerScript.bossPrefab = boss;
        bossSpawnerScript.torsos = new[] { Torso("TorsoPlated", 300, 100), Torso("TorsoSpiked", 400, 50) };
        // The eyed head fires the heavy bullet, the same prefab the player's heavy shot field
        // holds.
        bossSpawnerScript.heads = new[] { Head("HeadHorned", alienBullet, 6f), Head("HeadEyed", heavyBullet, 8f) };
        bossSpawnerScript.legs = new[] { Legs("LegsWalker", 1f), Legs("LegsCrawler", 2f) };

        // Power-ups: a temporary primary shot, timed augments, and benefits
        PowerUp shotPowerUp = PowerUpPrefab("PowerUp_Shot");
        // The power bullet with 30 ammo and its own icon, for 10 seconds.
        shotPowerUp.shotPowerUp = new PowerUp.ShotPowerUp { shot = Shot(powerBullet, 30, Spr("Icon_PowerShot", 1, 1)), duration = 10f };

        PowerUp augmentPowerUp = PowerUpPrefab("PowerUp_Augments");
        augmentPowerUp.augmentPowerUps = new[]
        {
            // Augment has no argument-free constructor; a template carries no actor.
            new Augment(Augment.Target.MoveSpeed, null, 10f, 8f, Spr("Icon_Speed", 1, 1), "Speed Boost"),
            new Augment(Augment.Target.RateOfFire, null, -0.05f, 8f, Spr("Icon_RateOfFire", 1, 1), "Rapid Fire"),
            new Augment(Augment.Target.MaxHealth, null, 50f, 8f, Spr("Icon_MaxHealth", 1, 1), "Vitality"),
        };

        PowerUp benefitPowerUp = PowerUpPrefab("PowerUp_Benefits");
        // The full refills pass a mod of 0; Heal, Shield and CoolGun pass 20, 20 and 50.
        benefitPowerUp.benefits = new[]
        {
            Benefit(PowerUp.Benefit.BenefitType.FullAmmo, 0), Benefit(PowerUp.Benefit.BenefitType.FullHealth, 0),
            Benefit(PowerUp.Benefit.BenefitType.FullArmor, 0), Benefit(PowerUp.Benefit.BenefitType.Heal, 20),
            Benefit(PowerUp.Benefit.BenefitType.Shield, 20), Benefit(PowerUp.Benefit.BenefitType.CoolGun, 50),
        };
        // The list stores each PowerUp component's gameObject, not the component.
        powerUps = new[] { shotPowerUp.gameObject, augmentPowerUp.gameObject, benefitPowerUp.gameObject };
    }

    /// <summary>
    /// Builds the four shared controllers, each as named states plus parameter-driven transitions.
    /// </summary>
    static void MakeControllers()
    {
        // Every actor: idle, and a death state tagged "Die" entered on isDead
        actorController = new AnimatorController();
        actorController.AddState("Idle");
        actorController.AddState("Die", "Die", 0.5f);
        actorController.AddTransition("Idle", "Die", "isDead", true);
        // The shared controller can leave Die when isDead turns false. The baby's controller has
        // no transition out of Die or MetamorphoseDie.
        actorController.AddTransition("Die", "Idle", "isDead", false);

        // The baby: only the death after metamorphosis freezes and frees the spawn, which only
        // metamorphosis makes; dying before it takes the plain death state.
        babyController = new AnimatorController();
        babyController.AddState("Idle");
        babyController.AddState("Die", "Die", 0.5f);
        // The only state here with an empty tag, so it does not count as a "Die" state.
        babyController.AddState("Metamorphose", "", 1f);
        babyController.AddState("MetamorphoseDie", "Die", 0.6f);
        babyController.AddTransition("Idle", "Die", "isDead", true);
        babyController.AddTransition("Idle", "Metamorphose", "metamorphose", true);
        babyController.AddTransition("Metamorphose", "MetamorphoseDie", "isDead", true);
        // At 0.1 into the metamorphosis state, AllowMovement is raised with the argument 0.
        babyController.AddEvent("Metamorphose", 0.1f, "AllowMovement", 0);
        babyController.AddEvent("MetamorphoseDie", 0.1f, "FreezeSpawn", null);
        babyController.AddEvent("MetamorphoseDie", 0.8f, "UnfreezeSpawn", null);

        // The title moves up and the button group enters once the prompt is gone.
        titleController = new AnimatorController();
        titleController.AddState("Idle");
        titleController.AddState("Move");
        // One-way: nothing returns the title to Idle, and the same holds for the button group
        // below.
        titleController.AddTransition("Idle", "Move", "move", true);

        buttonGroupController = new AnimatorController();
        buttonGroupController.AddState("Hidden");
        buttonGroupController.AddState("Enter");
        buttonGroupController.AddTransition("Hidden", "Enter", "enter", true);
    }

    /// <summary>
    /// Each panel prefab gets its Panel subtype, its child controls and its navigation chain. The
    /// bar and augment-entry prefabs get only a rect and their sliders or image.
    /// </summary>
    static void MakeUIPrefabs()
    {
        // A plain solo panel: it hides the open panels and brings them back when it goes.
        defaultPanel = PanelPrefab("DefaultPanel");
        Panel plain = defaultPanel.AddComponent<Panel>();
        plain.type = Panel.PanelType.Solo;
        // Closes on the cancel button, which the paused panel (left at the default) does not set.
        plain.canBeRemovedWithCancelButton = true;

        // Focus starts on no: the panel itself presses yes on Submit, so a selected yes would be
        // pressed twice, and a selection left on the panel below would be pressed too.
        confirmationPanel = PanelPrefab("ConfirmationPanel");
        ConfirmationPanel confirmation = confirmationPanel.AddComponent<ConfirmationPanel>();
        confirmation.infoTag = Label(confirmationPanel, "Txt_Info", "", 0, 80, 600, 60);
        // Both buttons' persistent listener only removes the panel by the name its prefab was
        // given.
        confirmation.yes = MakeButton(confirmationPanel, "Btn_Yes", "Yes", -140, -60, () => Manager.UI.RemovePanel("ConfirmationPanel"));
        confirmation.no = MakeButton(confirmationPanel, "Btn_No", "No", 140, -60, () => Manager.UI.RemovePanel("ConfirmationPanel"));
        // Yes sits above no; pressing down on yes reaches no, and nothing wraps around.
        Chain(confirmation.yes, confirmation.no);
        confirmation.firstSelected = confirmation.no;

        pausedPanel = PanelPrefab("PausedPanel");
        Panel paused = pausedPanel.AddComponent<Panel>();
        Button resume = MakeButton(pausedPanel, "Btn_Resume", "Resume", 0, 60, () => Manager.Game.Unpause());
        Button pausedSettings = MakeButton(pausedPanel, "Btn_PausedSettings", "Settings", 0, -10, () => Manager.UI.MakePanel("settings"));
        Chain(resume, pausedSettings);
        paused.firstSelected = resume;

        settingsPanel = PanelPrefab("SettingsPanel");
        SettingsPanel settings = settingsPanel.AddComponent<SettingsPanel>();
        settings.canBeRemovedWithCancelButton = true;
        // The background and the audio tab are direct children of the panel. The audio controls
        // are children of AudioContent, not of the panel.
        settings.contentBackground = AddImage(Ui(settingsPanel, "ContentBackground", 0, 0, 800, 500), new Color(0.1f, 0.1f, 0.2f));
        settings.audioTab = AddImage(Ui(settingsPanel, "Tab_Audio", -300, 220, 160, 40), Color.white);
        GameObject content = Ui(settingsPanel, "AudioContent", 0, 0, 700, 400);
        settings.audioSettings = new SettingsPanel.Audio
        {
            audioContent = content,
            masterVolumeSlider = MakeSlider(content, "Sldr_MasterVolume", 0, 120, 1, 1, Color.white, 300, 30),
            musicVolumeSlider = MakeSlider(content, "Sldr_MusicVolume", 0, 60, 1, 1, Color.white, 300, 30),
            soundVolumeSlider = MakeSlider(content, "Sldr_SoundVolume", 0, 0, 1, 1, Color.white, 300, 30),
            musicMuteToggle = MakeToggle(content, "Tgl_MuteMusic", -120, -70),
            soundMuteToggle = MakeToggle(content, "Tgl_MuteSound", 120, -70),
        };
        Button revert = MakeButton(settingsPanel, "Btn_Revert", "Revert", -150, -200, () => Manager.UI.SettingsPanel.RevertSettings());
        Button back = MakeButton(settingsPanel, "Btn_SettingsBack", "Back", 150, -200, () => Manager.UI.RemovePanel("SettingsPanel"));
        SettingsPanel.Audio a = settings.audioSettings;
        // Down walks master, music, sound, music mute, sound mute, Revert, Back. Up walks back,
        // and neither end wraps.
        Chain(a.masterVolumeSlider, a.musicVolumeSlider, a.soundVolumeSlider, a.musicMuteToggle, a.soundMuteToggle, revert, back);
        settings.firstSelected = a.masterVolumeSlider;

        // The language buttons are made by the panel, one per language file, in its scroll view.
        GameObject languageButton = Host.NewPrefab("LanguageButton");
        SetRect(languageButton, 0, 0, 240, 40);
        AddImage(languageButton, Color.white);
        languageButton.AddComponent<Button>();
        // The label child is named "Text" with empty text; Program.Click matches buttons by this
        // child's text.
        Label(languageButton, "Text", "", 0, 0, 240, 40);

        languagePanel = PanelPrefab("LanguageSelectionPanel");
        LanguageSelectionPanel languages = languagePanel.AddComponent<LanguageSelectionPanel>();
        languages.canBeRemovedWithCancelButton = true;
        languages.languageButtonPrefab = languageButton;
        languages.scrollViewContent = Ui(languagePanel, "ScrollViewContent", 0, 150, 300, 300);
        // Stacks the cloned language buttons 50 px apart down the content.
        languages.scrollViewContent.AddComponent<VerticalLayout>();
        // The field holds a GameObject, so the button's object is stored.
        languages.backButton = MakeButton(languagePanel, "Btn_LanguageBack", "Back", 0, -200, () => Manager.UI.RemovePanel("LanguageSelectionPanel")).gameObject;

        survivalSummaryPanel = PanelPrefab("SurvivalSummaryPanel");
        SurvivalSummaryPanel summary = survivalSummaryPanel.AddComponent<SurvivalSummaryPanel>();
        // The three counters use Label's default 240 by 30 size, 50 px apart.
        summary.waveCounter = Label(survivalSummaryPanel, "Txt_SummaryWave", "0", 0, 120);
        summary.spawnersDestroyedCounter = Label(survivalSummaryPanel, "Txt_SummarySpawners", "0", 0, 70);
        summary.enemiesKilledCounter = Label(survivalSummaryPanel, "Txt_SummaryEnemies", "0", 0, 20);
        // The restart listener restarts the survival game, then removes its own panel.
        summary.firstSelected = MakeButton(survivalSummaryPanel, "Btn_Restart", "Restart", 0, -120, () =>
        {
            Manager.Game.Survival.RestartGame();
            Manager.UI.RemovePanel("SurvivalSummaryPanel");
        });

        // Bars that float under the aliens and spawners
        floatingHealthBar = Host.NewPrefab("FloatingHealthBar");
        SetRect(floatingHealthBar, 0, 0, 60, 8);
        AddSlider(floatingHealthBar, 1, 1, new Color(0.8f, 0.2f, 0.2f));
        floatingArmorBar = Host.NewPrefab("FloatingArmorBar");
        SetRect(floatingArmorBar, 0, 0, 60, 6);
        AddSlider(floatingArmorBar, 1, 1, new Color(0.3f, 0.5f, 1f));

        augmentInfo = Host.NewPrefab("AugmentInfo");
        SetRect(augmentInfo, 0, 0, 120, 40);
        AugmentInfo info = augmentInfo.AddComponent<AugmentInfo>();
        info.icon = AddImage(Ui(augmentInfo, "Icon", -40, 0, 32, 32), Color.white);
        // A 70 by 10 slider to the right of the 32 px icon, filled white.
        info.durationSlider = MakeSlider(augmentInfo, "Sldr_Duration", 20, 0, 1, 1, Color.white, 70, 10);
    }

    // ---- level prefab helpers ----

    static GameObject ActorPrefab(string name, string tag, float size, AnimatorController controller, float drag)
    {
        GameObject go = Host.NewPrefab(name);
        go.tag = tag;
        AddBody(go, size, controller, drag);
        return go;
    }

    // What every actor has: a body, a box collider, a sprite and an animator.
    static void AddBody(GameObject go, float size, AnimatorController controller, float drag)
    {
        // Components are added in body, collider, sprite, animator order. The collider and sprite
        // are both size by size, so a 0.8 alien gets a 0.8 square.
        go.AddComponent<Rigidbody2D>().drag = drag;
        go.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        go.AddComponent<SpriteRenderer>().sprite = Spr(go.name, size, size);
        go.AddComponent<Animator>().controller = controller;
    }

    /// <summary>
    /// Every alien made here gets the same red health bar and starts in the Waiting state.
    /// </summary>
    static void AlienStats(Alien alien, int maxHealth, int maxArmor, float minimumDistance, float moveSpeed, float alertDistance)
    {
        alien.maxHealth = maxHealth;
        alien.maxArmor = maxArmor;
        alien.healthBarColor = new Color(0.8f, 0.2f, 0.2f);
        alien.minimumDistanceFromPlayer = minimumDistance;
        alien.moveSpeed = moveSpeed;
        alien.alertDistance = alertDistance;
        alien.defaultState = Alien.State.Waiting;
    }

    static void AlienGun(GameObject alien, GameObject bullet, Vector2 rateOfFireRange, float range)
    {
        AlienCombat combat = alien.AddComponent<AlienCombat>();
        // One shot only, with maxAmmo 0, in a fresh list per alien.
        combat.shots = new List<Combat.Shot> { Shot(bullet, 0) };
        combat.rateOfFireRange = rateOfFireRange;
        combat.range = range;
    }

    static Combat.Shot Shot(GameObject bullet, int maxAmmo, Sprite icon = null) => new Combat.Shot { bulletPrefab = bullet, maxAmmo = maxAmmo, icon = icon };

    // A sprite with a trigger box of its size: bullets and power-ups
    static GameObject TriggerPrefab(string name, float width, float height)
    {
        GameObject go = Host.NewPrefab(name);
        go.AddComponent<SpriteRenderer>().sprite = Spr(name, width, height);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(width, height);
        return go;
    }

    static GameObject BulletPrefab(string name, int damage, float speed, float lifetime, float size)
    {
        // The box is size wide and twice that tall, matching the sprite.
        GameObject go = TriggerPrefab(name, size, size * 2);
        Bullet bullet = go.AddComponent<Bullet>();
        bullet.damage = damage;
        bullet.speed = speed;
        bullet.lifetime = lifetime;
        return go;
    }

    static PowerUp PowerUpPrefab(string name)
    {
        // Setting the tag through the component sets it on the component's object.
        PowerUp powerUp = TriggerPrefab(name, 0.6f, 0.6f).AddComponent<PowerUp>();
        powerUp.tag = "PowerUp";
        // Left as an untouched inspector leaves them: no shot (no bullet), no benefits, no augments
        powerUp.lifetimeRange = new Vector2(8f, 12f);
        return powerUp;
    }

    static PowerUp.Benefit Benefit(PowerUp.Benefit.BenefitType type, float mod) => new PowerUp.Benefit { benefitType = type, mod = mod };

    /// <summary>
    /// The same 2 by 1 Sprite is given to the renderer and to the part's own sprite field.
    /// </summary>
    static T BodyPart<T>(string name) where T : BodyPart
    {
        GameObject go = Host.NewPrefab(name);
        Sprite sprite = Spr(name, 2, 1);
        go.AddComponent<SpriteRenderer>().sprite = sprite;
        T part = go.AddComponent<T>();
        part.sprite = sprite;
        return part;
    }

    static Torso Torso(string name, int maxHealth, int maxArmor)
    {
        Torso torso = BodyPart<Torso>(name);
        torso.maxHealth = maxHealth;
        torso.maxArmor = maxArmor;
        // Every torso regenerates at the same rates; only health and armour differ.
        torso.healthRegen = 0.01f;
        torso.armorRegen = 0.02f;
        return torso;
    }

    static Head Head(string name, GameObject bullet, float range)
    {
        Head head = BodyPart<Head>(name);
        // Every head keeps 3 units from the player and alerts at 20, differing only in range and
        // bullet.
        head.minimumDistanceFromPlayer = 3f;
        head.alertDistance = 20f;
        head.range = range;
        head.shots = new[] { Shot(bullet, 0) };
        return head;
    }

    static Legs Legs(string name, float moveSpeed)
    {
        Legs legs = BodyPart<Legs>(name);
        // The legs, not the head, carry the fire-rate range, the same for both legs.
        legs.rateOfFireRange = new Vector2(0.8f, 1.5f);
        legs.moveSpeed = moveSpeed;
        return legs;
    }

    // ---- UI helpers (positions are local to the parent, in screen pixels; rects are centred) ----

    static Sprite Spr(string name, float width, float height) => Sprite.Create(name, new Vector2(width, height));

    /// <summary>
    /// Adds the RectTransform and sets its centre and size. PanelPrefab, for example, asks for 1280
    /// by 720 at (0, 0).
    /// </summary>
    static void SetRect(GameObject go, float x, float y, float width, float height)
    {
        RectTransform rect = go.AddComponent<RectTransform>();
        rect.localPosition = new Vector3(x, y, 0);
        rect.sizeDelta = new Vector2(width, height);
    }

    // A child UI object, parented before it gets any component
    static GameObject Ui(GameObject parent, string name, float x, float y, float width, float height)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the local values, so SetRect's position is measured from the
        // parent's centre.
        go.transform.SetParent(parent.transform, false);
        SetRect(go, x, y, width, height);
        return go;
    }

    static GameObject PanelPrefab(string name)
    {
        GameObject go = Host.NewPrefab(name);
        go.tag = "Panel";
        SetRect(go, 0, 0, 1280, 720);
        // Each panel fills the screen with half-transparent black behind its controls.
        AddImage(go, new Color(0, 0, 0, 0.5f));
        return go;
    }

    static Image AddImage(GameObject go, Color color)
    {
        Image image = go.AddComponent<Image>();
        image.color = color;
        return image;
    }

    // A text starting with '$' is a localization key, so it gets a LocalizedText.
    static Text Label(GameObject parent, string name, string text, float x, float y, float width = 240, float height = 30)
    {
        GameObject go = Ui(parent, name, x, y, width, height);
        // Every label made in this file has text that is empty or plain ("Yes", "0" and so on), so
        // each gets a plain Text.
        Text label = text.StartsWith("$") ? go.AddComponent<LocalizedText>() : go.AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button MakeButton(GameObject parent, string name, string text, float x, float y, UnityAction onClick)
    {
        GameObject go = Ui(parent, name, x, y, 240, 50);
        AddImage(go, Color.white);
        Button button = go.AddComponent<Button>();
        // The listener is added as persistent, so the prefab carries it into its clones.
        button.onClick.AddPersistentListener(onClick);
        // The label child is called "Text" and matches the button's size; Program.Show names such
        // labels after their parent button.
        Label(go, "Text", text, 0, 0, 240, 50);
        return button;
    }

    static Slider AddSlider(GameObject go, float maxValue, float value, Color fillColor)
    {
        Slider slider = go.AddComponent<Slider>();
        // The fill child starts at zero size, and the slider is given its rect.
        GameObject fill = Ui(go, "Fill", 0, 0, 0, 0);
        AddImage(fill, fillColor);
        slider.fillRect = fill.GetComponent<RectTransform>();
        // maxValue is set before value, since a slider clamps its value to its range.
        slider.maxValue = maxValue;
        slider.value = value;
        return slider;
    }

    static Slider MakeSlider(GameObject parent, string name, float x, float y, float maxValue, float value, Color fillColor, float width = 200, float height = 20)
        => AddSlider(Ui(parent, name, x, y, width, height), maxValue, value, fillColor);

    static Toggle MakeToggle(GameObject parent, string name, float x, float y)
    {
        GameObject go = Ui(parent, name, x, y, 40, 40);
        AddImage(go, Color.white);
        return go.AddComponent<Toggle>();
    }

    // Explicit up and down navigation through the selectables, in order.
    static void Chain(params Selectable[] selectables)
    {
        // Explicit mode drops automatic neighbours. For three items, the middle one goes up to the
        // first and down to the third, the first has no up and the last has no down.
        for (int i = 0; i < selectables.Length; i++)
        {
            Navigation nav = selectables[i].navigation;
            nav.mode = Navigation.Mode.Explicit;
            nav.selectOnUp = i > 0 ? selectables[i - 1] : null;
            nav.selectOnDown = i < selectables.Length - 1 ? selectables[i + 1] : null;
            selectables[i].navigation = nav;
        }
    }
}

/// <summary>
/// Lays its children out in a column from the top, as a VerticalLayoutGroup does for a scroll
/// view's content (the language buttons and the HUD's augment entries are all made at one spot).
/// </summary>
public class VerticalLayout : MonoBehaviour
{
    /// <summary>
    /// The vertical distance between stacked children, in the parent's local units.
    /// </summary>
    public float spacing = 50;

    /// <summary>
    /// Recomputed every frame, so children added at one spot are moved into place on the next
    /// update.
    /// </summary>
    void Update()
    {
        int i = 0;
        // The list also holds this object and deeper descendants. The parent test keeps only
        // direct children, and i counts only them, so the third child lands at y = -100.
        foreach (RectTransform rect in GetComponentsInChildren<RectTransform>())
        {
            if (rect.parent == transform)
            {
                rect.localPosition = new Vector3(0, -spacing * i++, 0);
            }
        }
    }
}
