/*
 * Fills the wave, spawners-destroyed and enemies-killed counters from Manager.Game.Survival once
 * in Awake, after Panel setup; later changes are not shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class SurvivalSummaryPanel : Panel
{
    protected override void Awake()
    {
        base.Awake();

        waveCounter.text = Manager.Game.Survival.Wave.ToString();
        spawnersDestroyedCounter.text = Manager.Game.Survival.TotalNumSpawnersDestroyed.ToString();
        enemiesKilledCounter.text = Manager.Game.Survival.TotalNumEnemiesKilled.ToString();
    }

    public Text waveCounter;
    public Text spawnersDestroyedCounter;
    public Text enemiesKilledCounter;
}
