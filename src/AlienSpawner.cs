using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlienSpawner : Actor {
    // events to delegate spawner deaths to
    public static event DeathAction OnSpawnerDeath;

	// list of all active spawners, useful for referencing all spawners at will
	public static List<AlienSpawner> Spawners { get; private set; } = new List<AlienSpawner>();
    public static int NumSpawners { get { return Spawners.Count; } }

    // master switch to turn all spawners on or off at once
    public static bool AllCanSpawn { get; private set; } = true;

	// whether this spawner can spawn
    public bool CanSpawn { get; private set; } = true;



	// all the fields that matter
	[Tooltip("The prefabs of all the aliens that this spawner can spawn.")]
    public GameObject[] aliens;
    [Tooltip("How long, in seconds, the spawner waits before spawning.")]
    public float spawnWaitTime;
    [Tooltip("The maximum number of aliens that can be spawned at once. At spawn time, a number of aliens between 1-maxAliensPerSpawn are spawned.")]
    public uint maxAliensPerSpawn;
	[Tooltip("The minimum and maximum values of the speed applied to aliens as they spawn. These numbers should be greater than 0.")]
	public Vector2 spawnSpeedRange;

	protected override void Awake() {
        base.Awake();
		// Registered in Awake so NumSpawners counts this spawner before any Start runs.
		Spawners.Add(this);
	}

    protected override void Start() {
        base.Start();
        // Started by name, so the coroutine could also be stopped by name.
        StartCoroutine("Spawn");
    }

    protected override void OnDeath() {
		base.OnDeath();
		if (OnSpawnerDeath != null) OnSpawnerDeath();

		Spawners.Remove(this);
	}

    // the spawning function (runs infinitely)
    IEnumerator Spawn() {
        // The loop condition is only tested after each wait, so a spawner that has died can still
        // finish one last spawn.
        while (!isDead) {
            // wait an amount of time
            yield return new WaitForSeconds(spawnWaitTime);
            // A spawn needs both this spawner's switch and the global switch to be on.
            if (CanSpawn && AllCanSpawn) {
                // calculate a random amount of aliens to spawn (at least 1, at most maxAliensPerSpawn)
                int spawnNum = Random.Range(1, (int)maxAliensPerSpawn + 1);
                for (int i = 0; i < spawnNum; i++) {
                    // spawn the alien and assign a (random but constant) velocity to it
                    Alien alien = Instantiate(aliens[Random.Range(0, aliens.Length)], transform.position, Quaternion.identity).GetComponent<Alien>();
                    Vector2 spawnAngle = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
                    spawnAngle.Normalize();
                    // The direction is random and normalised, so only spawnSpeedRange sets the
                    // speed.
                    alien.Rbody.velocity = spawnAngle * Manager.RandomFloatFromRange(spawnSpeedRange);
                }
            }
        }
    }


    // stop or allow this singular instance of a spawner to function
    public void PreventSpawning() { CanSpawn = false; }
    public void AllowSpawning() { CanSpawn = true; }


    // stop or allow all spawners to function
    public static void PreventAllSpawning() { AllCanSpawn = false; }
    public static void AllowAllSpawning() { AllCanSpawn = true; }

    // destroy all instances of spawners and clear the list of active spawners
    internal static void DestroyAllSpawners() {
		foreach (AlienSpawner a in Spawners) if (a != null) Destroy(a.gameObject);
		// The list is cleared at once, because Destroy takes effect later and OnDeath never runs
		// for these spawners.
		Spawners.Clear();
	}
}
