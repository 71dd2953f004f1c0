/*
 * Runs survival mode in waves. Each wave sets a spawner quota and places spawners near the camera
 * view, one per frame. The next wave starts once no aliens or spawners remain, and on boss waves
 * once the boss has died. Spawners over the cap are queued and released as others die, and a
 * separate coroutine rolls for power-ups every second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SurvivalManager : Manager
{
    // Public Fields
    public int maxNumberOfAliensAtOnce;
    public GameObject spawnerPrefab;
    public GameObject bossSpawnerPrefab;
    public Vector2 spawnersPerWaveBaseRange;
    public int maxNumberOfSpawnersAtOnce;

    public GameObject[] powerUpPrefabs;
    [Tooltip("After a certain interval, the manager will decide if it's going to roll to spawn a power up. This is the chance that the roll will evaluate to true on spawning. This is a value of 0-100 with 0 being no chance, and 100 being guaranteed.")]
    public float chanceToSpawnPowerUp;
    public int maxNumberOfPowerUpsAtOnce;

    // Private Fields
    int numTotalSpawnersInWave;
    int numSpawnersToSpawn;
    bool bossKilled;

    // Properties
    public int Wave { get; private set; }
    /// <summary>
    /// On boss waves, completion also needs bossKilled, which OnBossDeath sets; on other waves the
    /// boss term is always true.
    /// </summary>
    public bool IsWaveComplete { get { return Alien.NumAliens == 0 && AlienSpawner.NumSpawners == 0 && (IsBossWave ? bossKilled : true); } }

    /// <summary>
    /// Destroyed spawners are the wave total minus those still queued and those alive. Example:
    /// total 6, 2 queued and 1 alive gives 3.
    /// </summary>
    public int NumSpawnersDestroyed { get { return numTotalSpawnersInWave - numSpawnersToSpawn - AlienSpawner.NumSpawners; } }
    public int ThreatsRemaining { get { return numTotalSpawnersInWave + Alien.NumAliens; } }
    public int TotalNumSpawnersDestroyed { get; private set; }
    public int TotalNumEnemiesKilled { get; private set; }

    /// <summary>
    /// This is float division, so a zero ThreatsRemaining gives NaN or infinity instead of
    /// throwing.
    /// </summary>
    public float WaveProgress { get { return (float)NumSpawnersDestroyed / ThreatsRemaining; } }
    public float WaveProgressPercentage { get { return WaveProgress * 100f; } }

    public bool IsBossWave { get { return Wave % 5 == 0; } }

    protected override void OnEnable()
    {
        base.OnEnable();

        Player.OnPlayerDeath += OnPlayerDeath;
        Alien.OnAlienDeath += OnEnemyDeath;
        AlienBoss.OnBossDeath += OnBossDeath;
        AlienSpawner.OnSpawnerDeath += OnSpawnerDeath;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        Player.OnPlayerDeath -= OnPlayerDeath;
        Alien.OnAlienDeath -= OnEnemyDeath;
        AlienBoss.OnBossDeath -= OnBossDeath;
        AlienSpawner.OnSpawnerDeath -= OnSpawnerDeath;
    }

    internal void Initialize()
    {
        AlienSpawner.DestroyAllSpawners();
        Alien.DestroyAllAliens();
        PowerUp.DestroyAllPowerUps();

        bossKilled = false;

        // Starts survival mode at wave 1.
        Wave = 0;
        TotalNumSpawnersDestroyed = 0;
        TotalNumEnemiesKilled = 0;

        StartCoroutine(SpawnWave(DetermineNumSpawnersToSpawn()));
    }

    void Awake ()
    {
		
	}
		
	void Start ()
    {
        StartCoroutine(SpawnPowerUps());
        Initialize();
	}
	
	void Update ()
    {
        if (IsWaveComplete)
        {
            StartCoroutine(SpawnWave(DetermineNumSpawnersToSpawn()));
        }

        // Live aliens are capped by pausing every spawner at the limit and resuming them below it,
        // rechecked every frame.
        if (Alien.NumAliens >= maxNumberOfAliensAtOnce)
        {
            AlienSpawner.PreventAllSpawning();
        }
        else
        {
            AlienSpawner.AllowAllSpawning();
        }
	}

    IEnumerator SpawnWave(int numSpawnersToSpawn)
    {
        numTotalSpawnersInWave = numSpawnersToSpawn;
        bossKilled = false;

        // Increases difficulty;
        Wave++;

        if (IsBossWave)
        {
            // Boss waves ignore the rolled quota and fill exactly the cap, then add one boss
            // spawner that is not counted in the quota.
            numTotalSpawnersInWave = this.numSpawnersToSpawn = maxNumberOfSpawnersAtOnce;

            for (int i = 0; i < maxNumberOfSpawnersAtOnce; i++)
            {
                MakeSpawner();
                yield return null;
            }
            MakeBossSpawner();
        }
        else
        {
            // At most the cap is spawned now, one per frame; the rest stay in numSpawnersToSpawn
            // for OnSpawnerDeath. Example: a quota of 7 with a cap of 4 gives 4 now and 3 later.
            for (int i = 0; i < (numSpawnersToSpawn <= maxNumberOfSpawnersAtOnce ? numSpawnersToSpawn : maxNumberOfSpawnersAtOnce); i++)
            {
                MakeSpawner();
                yield return null;
            }
        }
    }

    IEnumerator SpawnPowerUps()
    {
        float updateTime = 1f;

        while (true)
        {
            yield return new WaitForSeconds(updateTime);
            // Random.Range with ints excludes 101, so the roll is 1 to 100; a chance of 25
            // succeeds on 25 of 100 rolls, 0 never succeeds and 100 always does.
            bool spawn = chanceToSpawnPowerUp >= UnityEngine.Random.Range(1, 101);

            if (spawn)
            {
                MakePowerUp();
            }
        }
    }

    public void RestartGame()
    {
        Game.Unfreeze();
        Game.Player.Initialize();
        Game.Player.transform.position = Vector3.zero;
        Initialize();
    }

    int DetermineNumSpawnersToSpawn()
    {
        // Integer Random.Range truncates both ends and excludes the upper one, and Wave / 2
        // truncates. Example: range (2, 5) after wave 3 gives 3 to 5.
        numSpawnersToSpawn = RandomIntFromRange(spawnersPerWaveBaseRange) + (Wave / 2);
        return numSpawnersToSpawn;
    }

    void MakeSpawner()
    {
        // Once the queue is empty, spawner deaths add no replacements.
        if (numSpawnersToSpawn > 0)
        {
            Instantiate(spawnerPrefab, Game.CameraFollow.GetRandomPositionWithinViewport(), spawnerPrefab.transform.localRotation);
            numSpawnersToSpawn--;
        }
    }

    void MakeBossSpawner()
    {
        Instantiate(bossSpawnerPrefab, Game.CameraFollow.GetRandomPositionWithinViewport(), spawnerPrefab.transform.localRotation);
    }

    void MakePowerUp()
    {
        if (PowerUp.NumPowerUps < maxNumberOfPowerUpsAtOnce)
        {
            int powerUpIdentifier = UnityEngine.Random.Range(0, powerUpPrefabs.Length);
            Instantiate(powerUpPrefabs[powerUpIdentifier], Game.CameraFollow.GetRandomPositionWithinViewport(), powerUpPrefabs[powerUpIdentifier].transform.localRotation);
        }
    }

    internal void OnSpawnerDeath()
    {
        TotalNumSpawnersDestroyed++;
        MakeSpawner();
    }

    internal void OnEnemyDeath()
    {
        TotalNumEnemiesKilled++;
    }

    internal void OnBossDeath()
    {
        bossKilled = true;
    }

    internal void OnPlayerDeath()
    {
        Game.Freeze();
        UI.MakePanel("survival summary");
    }
}
