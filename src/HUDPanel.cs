/*
 * Mirrors live game state into the HUD each frame. Update reads the player, the current boss and,
 * in survival, the wave data through Manager and BossSpawner, then writes them through private
 * properties that wrap the serialized sliders and labels. Bar values and maxima are eased toward
 * their targets with Mathf.Lerp instead of being set directly. UpdateGameModeHUD runs at Start and
 * on every language change: it shows the survival or story group and rewrites the wave label
 * prefix that Update later extends. A coroutine started in Start polls the player's augments every
 * 0.1 s and adds an info entry for each one not yet marked as displayed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HUDPanel : Panel
{
    public Color healthHigh, healthLow, heatHigh, heatLow;

    /// <summary>
    /// Awake computes these once from the public colors, so edits to healthHigh and the other
    /// colors after Awake do not change the tint.
    /// </summary>
    private Color healthDifference, heatDifference;

    /// <summary>
    /// Lerp factor per second. At 60 fps t = 10/60 ≈ 0.17, so a bar moving from 100 to 50 shows
    /// about 91.7 after one frame. Mathf.Lerp clamps t to 1, so frames longer than 0.1 s snap
    /// straight to the target.
    /// </summary>
    private float sliderLerpSpeed = 10;
    private float Health
    {
        get
        {
            return healthSlider.value;
        }
        set
        {
            healthSlider.value = value;
        }
    }
    private float Armor
    {
        get
        {
            return armorSlider.value;
        }
        set
        {
            armorSlider.value = value;
        }
    }
    private float Heat
    {
        get
        {
            return heatSlider.value;
        }
        set
        {
            heatSlider.value = value;
        }
    }
    private Sprite AmmoImage
    {
        get
        {
            return ammoBackground.sprite;
        }
        set
        {
            ammoBackground.sprite = value;
            ammoIcon.sprite = value;
        }
    }
    /// <summary>
    /// The slider stores a float, and the getter truncates it to an int.
    /// </summary>
    private int Ammo
    {
        get
        {
            return (int)ammoSlider.value;
        }
        set
        {
            ammoSlider.value = value;
        }
    }
    private int Credits
    {
        get
        {
            // The getter reads the value back by parsing the label, so the text must hold a plain
            // integer or int.Parse throws. The same holds for Metal and the two survival totals.
            return int.Parse(creditsCounter.text);
        }
        set
        {
            creditsCounter.text = value.ToString();
        }
    }
    private int Metal
    {
        get
        {
            return int.Parse(metalCounter.text);
        }
        set
        {
            metalCounter.text = value.ToString();
        }
    }

    private int SpawnersDestroyed
    {
        get
        {
            return int.Parse(totalSpawnersDestroyedCounter.text);
        }
        set
        {
            totalSpawnersDestroyedCounter.text = value.ToString();
        }
    }
    private int EnemiesKilled
    {
        get
        {
            return int.Parse(totalEnemiesKilledCounter.text);
        }
        set
        {
            totalEnemiesKilledCounter.text = value.ToString();
        }
    }

    private float BossHealth
    {
        get
        {
            return bossHealthSlider.value;
        }
        set
        {
            bossHealthSlider.value = value;
        }
    }
    private float BossArmor
    {
        get
        {
            return bossArmorSlider.value;
        }
        set
        {
            bossArmorSlider.value = value;
        }
    }
    private string BossName
    {
        get
        {
            return bossNameTag.text;
        }
        set
        {
            bossNameTag.text = value;
        }
    }

    private string WaveTag
    {
        get
        {
            return survivalWaveTag.text;
        }
        set
        {
            survivalWaveTag.text = value;
        }
    }

    /// <summary>
    /// Tints the Image found on the slider's fill rect.
    /// </summary>
    private Color HealthColor
    {
        get
        {
            return healthSlider.fillRect.GetComponent<Image>().color;
        }
        set
        {
            healthSlider.fillRect.GetComponent<Image>().color = value;
        }
    }
    private Color HeatColor
    {
        get
        {
            return heatSlider.fillRect.GetComponent<Image>().color;
        }
        set
        {
            heatSlider.fillRect.GetComponent<Image>().color = value;
        }
    }

    /// <summary>
    /// Subscribed while enabled so a language switch re-localizes the wave prefix. The matching
    /// removal in OnDisable keeps a disabled HUD off the event.
    /// </summary>
    void OnEnable()
    {
        Manager.Game.OnLanguageChanged += UpdateGameModeHUD;
    }
    void OnDisable()
    {
        Manager.Game.OnLanguageChanged -= UpdateGameModeHUD;
    }

    protected override void Awake()
    {
        // base.Awake runs first, so Panel's affected-panel list exists and Solo handling is done
        // before the HUD setup.
        base.Awake();

        // Stays hidden until Update sees the gun cooling.
        coolingTag.gameObject.SetActive(false);

        healthDifference = healthHigh - healthLow;
        heatDifference = heatHigh - heatLow;
    }

    protected override void Start()
    {
        base.Start();

        UpdateGameModeHUD();

        StartCoroutine(UpdateAugmentsDisplay());
    }

    void Update()
    {
        // The maximum is eased too, so a raised MaxHealth grows the bar gradually instead of
        // jumping, while the text below shows the exact values.
        healthSlider.maxValue = Mathf.Lerp(healthSlider.maxValue, Manager.Game.Player.MaxHealth, sliderLerpSpeed * Time.deltaTime);
        Health = Mathf.Lerp(Health, Manager.Game.Player.Health, sliderLerpSpeed * Time.deltaTime);
        // Health is truncated by the int cast, so 49.8 shows as 49. The maximum and gain use
        // default formatting.
        healthCounter.text = string.Format("{0}/{1} ({2}/s)", (int)Manager.Game.Player.Health, Manager.Game.Player.MaxHealth, Manager.Game.Player.HealthGainPerSecond);

        armorSlider.maxValue = Mathf.Lerp(armorSlider.maxValue, Manager.Game.Player.MaxArmor, sliderLerpSpeed * Time.deltaTime);
        Armor = Mathf.Lerp(Armor, Manager.Game.Player.Armor, sliderLerpSpeed * Time.deltaTime);
        armorCounter.text = string.Format("{0}/{1} ({2}/s)", (int)Manager.Game.Player.Armor, Manager.Game.Player.MaxArmor, Manager.Game.Player.ArmorGainPerSecond);
        
        // The heat bar's maximum is not touched here; MaxGunHeat only enters the tint ratio at the
        // end of Update.
        Heat = Mathf.Lerp(Heat, Manager.Game.Player.Combat.GunHeat, sliderLerpSpeed * Time.deltaTime);
        // The loaded shot's icon is preferred, and its Sprite is the fallback when no icon is
        // assigned.
        AmmoImage = (Manager.Game.Player.Combat.LoadedShot.icon != null) ? Manager.Game.Player.Combat.LoadedShot.icon :
                                                                           Manager.Game.Player.Combat.LoadedShot.Sprite;
        // Infinite shots show a full bar as 100 of 100; otherwise the bar shows Ammo out of
        // maxAmmo.
        ammoSlider.maxValue = Manager.Game.Player.Combat.LoadedShot.IsInfinite ? 100 : Manager.Game.Player.Combat.LoadedShot.maxAmmo;
        Ammo = Manager.Game.Player.Combat.LoadedShot.IsInfinite ? 100 : Manager.Game.Player.Combat.LoadedShot.Ammo;

        Credits = Manager.Game.Player.Credits;
        Metal = Manager.Game.Player.Metal;

        // The boss group is toggled every frame, but its sliders only update while a boss exists.
        // A new boss's bars therefore ease from the previous boss's last values.
        bossGrouper.SetActive(BossSpawner.Boss != null);
        if (BossSpawner.Boss != null)
        {
            bossHealthSlider.maxValue = Mathf.Lerp(bossHealthSlider.maxValue, BossSpawner.Boss.MaxHealth, sliderLerpSpeed * Time.deltaTime);
            BossHealth = Mathf.Lerp(BossHealth, BossSpawner.Boss.Health, sliderLerpSpeed * Time.deltaTime);

            bossArmorSlider.maxValue = Mathf.Lerp(bossArmorSlider.maxValue, BossSpawner.Boss.MaxArmor, sliderLerpSpeed * Time.deltaTime);
            BossArmor = Mathf.Lerp(BossArmor, BossSpawner.Boss.Armor, sliderLerpSpeed * Time.deltaTime);

            BossName = BossSpawner.Boss.Name;
        }
        if (Manager.Game.SurvivalActive)
        {
            // Keeps the text before the first colon and appends the wave, so 'Wave: ' becomes
            // 'Wave: 3'. This relies on the colon written by UpdateGameModeHUD: without one,
            // IndexOf returns -1 and Substring throws.
            WaveTag = WaveTag.Substring(0, WaveTag.IndexOf(':')) + ": " + Manager.Game.Survival.Wave;
            SpawnersDestroyed = Manager.Game.Survival.TotalNumSpawnersDestroyed;
            EnemiesKilled = Manager.Game.Survival.TotalNumEnemiesKilled;

            // The progress bar's maximum eases toward ThreatsRemaining while its value eases
            // toward NumSpawnersDestroyed.
            survivalWaveProgressSlider.maxValue = Mathf.Lerp(survivalWaveProgressSlider.maxValue, Manager.Game.Survival.ThreatsRemaining, sliderLerpSpeed * Time.deltaTime);
            survivalWaveProgressSlider.value = Mathf.Lerp(survivalWaveProgressSlider.value, Manager.Game.Survival.NumSpawnersDestroyed, sliderLerpSpeed * Time.deltaTime);
        }

        // The label's visibility follows GunIsCooling every frame.
        if (Manager.Game.Player.Combat.GunIsCooling)
        {
            coolingTag.gameObject.SetActive(true);
        }
        else if (!Manager.Game.Player.Combat.GunIsCooling)
        {
            coolingTag.gameObject.SetActive(false);
        }

        // The ratio uses the eased bar value over the real maximum, applied per component
        // including alpha. With healthLow (1,0,0,1) and healthHigh (0,1,0,1), half health gives
        // (0.5,0.5,0,1).
        HealthColor = healthLow + (healthDifference * (Health / Manager.Game.Player.MaxHealth));
        HeatColor = heatLow + (heatDifference * (Heat / Manager.Game.Player.Combat.MaxGunHeat));
    }

    public void UpdateGameModeHUD()
    {
        // Each group is set independently from its own flag.
        survivalGrouper.SetActive(Manager.Game.SurvivalActive);
        storyGrouper.SetActive(Manager.Game.StoryActive);

        // Writes the localized label plus ': ', which supplies the colon that Update splits on.
        WaveTag = Manager.Files.GetLocalizedString("$survival/survivalWave") + ": ";
    }

    public void AddAugmentInfo(Augment a)
    {
        // Spawns the prefab under augmentsContent and hands it the augment to present.
        var augmentToSet = Instantiate(Manager.UI.augmentInfoPrefab, augmentsContent.transform).GetComponent<AugmentInfo>();
        augmentToSet.Augment = a;
    }
    /// <summary>
    /// Loops for as long as the coroutine runs; Panel.OnDestroy stops it. Each pass calls
    /// AddAugmentInfo for every augment whose IsDisplayedOnHUD is false, so that flag must become
    /// true once an entry exists, or another entry is added on the next 0.1 s pass.
    /// </summary>
    IEnumerator UpdateAugmentsDisplay()
    {
        float updateTime = 0.1f;

        while (true)
        {
            foreach (var augment in Manager.Game.Player.Augments)
            {
                if (!augment.IsDisplayedOnHUD)
                {
                    AddAugmentInfo(augment);
                }
            }
            yield return new WaitForSeconds(updateTime);
        }
    }

    // Main
    public Slider healthSlider;
    public Slider armorSlider;
    public Slider heatSlider;
    public Text healthCounter;
    public Text armorCounter;
    public Text coolingTag;
    public Slider ammoSlider;
    /// <summary>
    /// Receives the same sprite as ammoBackground through AmmoImage.
    /// </summary>
    public Image ammoBackground;
    public Image ammoIcon;
    public Text creditsCounter;
    public Text metalCounter;

    // Boss
    public GameObject bossGrouper;
    public Slider bossHealthSlider;
    public Slider bossArmorSlider;
    public Text bossNameTag;

    // Augments
    public GameObject augmentsContent;

    // Survival
    public GameObject survivalGrouper;
    public Slider survivalWaveProgressSlider;
    /// <summary>
    /// UpdateGameModeHUD rewrites this text, and it must keep a colon for Update.
    /// </summary>
    public Text survivalWaveTag;
    public Text totalSpawnersDestroyedCounter;
    public Text totalEnemiesKilledCounter;

    // Story
    public GameObject storyGrouper;
}
