/*
 * Drives Survival mode through spawners and waves, the fifth-wave boss, player death and restart,
 * the camera follow styles, the HUD read-outs and a one-shot particle effect. PlayTest supplies
 * the shared steps. These are a quiet start with spawning and random power-ups off, placing a
 * chosen alien directly, and clearing a wave by killing every spawner and alien each frame until
 * Survival.Wave changes. Most waits use StepUntil on a condition rather than a fixed frame count.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The gameplay tests' shared steps.
public abstract class PlayTest : GameTest
{
    // Survival with the first wave's spawners idle and no random power-ups.
    protected static void LoadQuietSurvival()
    {
        LoadSurvival();
        // Steps twice before silencing, so the loop below finds the spawners the first wave has
        // made by then.
        Host.Step(2);
        Survival.chanceToSpawnPowerUp = 0;
        foreach (AlienSpawner s in AlienSpawner.Spawners) s.PreventSpawning();
    }

    // The spawner's aliens: 0 normal, 1 speeder, 2 baby.
    protected static Alien SpawnAlien(int kind, float x, float y)
    {
        // Instantiates straight from the spawner prefab's aliens array at z 0, bypassing any
        // spawner; kind must index that array.
        return Spawn<Alien>(Survival.spawnerPrefab.GetComponent<AlienSpawner>().aliens[kind], new Vector3(x, y, 0));
    }

    // Kills every spawner and alien each frame until the next wave starts.
    protected static void ClearWave()
    {
        int wave = Survival.Wave;
        StepUntil(() =>
        {
            // ToArray copies the combined lists before any Kill runs, so the loop does not walk a
            // collection the kills may change.
            foreach (Actor a in AlienSpawner.Spawners.Concat<Actor>(Alien.Aliens).ToArray()) a.Kill();
            return Survival.Wave != wave;
        });
    }

    protected static string Text(string name) => Find(name).GetComponent<Text>().text;
}

public class SurvivalTests : PlayTest
{
    [Fact]
    public void SpawnersAppearInViewAreReplacedUntilTheWaveIsSpentAndTheWaveAdvancesWhenAllAreGone()
    {
        SceneManager.LoadScene("Survival");
        // With room for one spawner and one alien, the straggler fills the alien cap, so
        // AllCanSpawn is false and spawners add no aliens.
        Survival.maxNumberOfSpawnersAtOnce = 1;
        Survival.maxNumberOfAliensAtOnce = 1;
        Host.Step(2);
        Alien straggler = SpawnAlien(0, 30, 0);
        Host.Step();
        Assert.False(AlienSpawner.AllCanSpawn);

        var seen = new System.Collections.Generic.HashSet<AlienSpawner>();
        StepUntil(() =>
        {
            Assert.True(AlienSpawner.NumSpawners <= 1);
            foreach (AlienSpawner s in AlienSpawner.Spawners.ToArray())
            {
                Vector3 v = Camera.main.WorldToViewportPoint(s.transform.position);
                // Each spawner is checked only the first time it is seen, and it must appear
                // inside the central 0.2 to 0.8 of the viewport on both axes.
                Assert.True(!seen.Add(s) || v.x >= 0.2f && v.x <= 0.8f && v.y >= 0.2f && v.y <= 0.8f);
                // Killing each one makes Survival replace it until the wave's spawners are spent,
                // which is why at least two distinct spawners are expected.
                s.Kill();
            }
            return AlienSpawner.NumSpawners == 0;
        });
        Host.Step(30);
        // With no spawners left, the wave still does not advance while the straggler lives.
        Assert.Equal(1, Survival.Wave);
        Assert.True(seen.Count >= 2);

        straggler.Kill();
        StepUntil(() => Survival.Wave == 2);
        // Every destroyed spawner is counted, and the straggler is the only alien killed here, so
        // the kill count is 1.
        Assert.Equal(seen.Count, Survival.TotalNumSpawnersDestroyed);
        Assert.Equal(1, Survival.TotalNumEnemiesKilled);
        Assert.True(AlienSpawner.AllCanSpawn);
    }

    [Fact]
    public void EveryFifthWaveBuildsANamedBossWhoseDeathEndsTheWave()
    {
        LoadSurvival();
        Player.Collider.enabled = false; // a boss made on the player would kill it
        // Waves 1 to 4 are ordinary; clearing each one reaches wave 5, the first boss wave.
        while (Survival.Wave < 5)
        {
            Assert.False(Survival.IsBossWave);
            ClearWave();
        }
        Assert.True(Survival.IsBossWave);
        StepUntil(() => BossSpawner.Boss != null);
        AlienBoss boss = BossSpawner.Boss;
        // The boss is assembled from torso, head and legs, its maximum health comes from the
        // torso, and it starts at full health.
        Assert.True(boss.Torso != null && boss.Head != null && boss.Legs != null);
        Assert.Equal(boss.Torso.maxHealth, boss.MaxHealth);
        Assert.Equal(boss.MaxHealth, boss.Health);
        // Names are a capitalised word joined to a lower-case word by an apostrophe or hyphen, for
        // example Gor-ak.
        Assert.Matches("^[A-Z][a-z]+['-][a-z]+$", boss.Name);
        Host.Step();
        Assert.True(Scenes.Hud.bossGrouper.activeSelf);
        Assert.Equal(boss.Name, Scenes.Hud.bossNameTag.text);

        // Clears everything but the boss, then checks that five more frames with only the boss
        // alive do not complete the wave.
        StepUntil(() =>
        {
            foreach (Actor a in AlienSpawner.Spawners.Concat<Actor>(Alien.Aliens).Where(a => a != boss).ToArray()) a.Kill();
            return AlienSpawner.NumSpawners == 0 && Alien.NumAliens == 1;
        });
        Host.Step(5);
        Assert.False(Survival.IsWaveComplete);
        boss.Kill();
        // Only the boss's death advances to wave 6, and the next frame hides the boss HUD group.
        StepUntil(() => Survival.Wave == 6);
        Host.Step();
        Assert.False(Scenes.Hud.bossGrouper.activeSelf);
    }

    [Fact]
    public void PlayerDeathFreezesWithTheSurvivalSummaryAndRestartGoesBackToWaveOne()
    {
        LoadSurvival();
        SpawnAlien(0, 30, 0);
        // The extra alien is the one kill, and clearing wave one leaves the summary at wave 2.
        ClearWave();
        Player.Kill();
        // Death freezes the game rather than pausing it, and the summary panel shows the wave,
        // spawner and enemy totals as text.
        StepUntil(() => Manager.Game.IsFrozen);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Player != null && Player.IsDead);
        Assert.Equal("2", Text("Txt_SummaryWave"));
        Assert.True(Survival.TotalNumSpawnersDestroyed >= 2);
        Assert.Equal(Survival.TotalNumSpawnersDestroyed.ToString(), Text("Txt_SummarySpawners"));
        Assert.Equal("1", Text("Txt_SummaryEnemies"));

        // Restart removes the summary and unfreezes. It resets the wave and both totals, and
        // brings the player back to 100 health, neither dead nor invincible.
        Host.Click(Find("Btn_Restart"));
        Assert.True(Find("SurvivalSummaryPanel") == null);
        Assert.False(Manager.Game.IsFrozen);
        Assert.Equal(1, Survival.Wave);
        Assert.Equal(0, Survival.TotalNumSpawnersDestroyed + Survival.TotalNumEnemiesKilled);
        Assert.False(Player.IsDead || Player.IsInvincible);
        Assert.Equal(100f, Player.Health);
    }

    [Fact]
    public void CameraFollowsInEachStyleAndPicksPointsInView()
    {
        LoadQuietSurvival();
        CameraFollow follow = Manager.Game.CameraFollow;
        Transform cam = follow.transform, player = Player.transform;
        // Twenty samples check that random points stay in the central 0.2 to 0.8 of the viewport.
        for (int i = 0; i < 20; i++)
        {
            Vector3 v = Camera.main.WorldToViewportPoint(follow.GetRandomPositionWithinViewport());
            Assert.InRange(v.x, 0.2f, 0.8f);
            Assert.InRange(v.y, 0.2f, 0.8f);
        }

        // Threshold: still inside the margin, then past it by 6
        player.position = new Vector3(3, 0, 0);
        Host.Step();
        Assert.Equal(0f, cam.position.x);
        player.position = new Vector3(9, 0, 0);
        Host.Step();
        // From 9 - 6, the margin reaches 3 units from a camera at 0, so the player at 3 did not
        // move it.
        Assert.Equal(6f, cam.position.x, 3);

        // Immobile: the target is pushed back to the bounds and stopped
        follow.ChangeTarget(player, CameraFollow.FollowStyle.Immobile);
        Player.Rbody.velocity = new Vector2(5, 0);
        player.position = new Vector3(30, 0, 0);
        Host.Step();
        // The target is pushed back to the camera's 6 plus 0.4 * 10 * 16 / 9, about 7.11, giving
        // about 13.11; its x velocity is zeroed and the camera stays put.
        Assert.Equal(6f + 0.4f * 10 * 16 / 9f, player.position.x, 3);
        Assert.Equal(0f, Player.Rbody.velocity.x);
        Assert.Equal(6f, cam.position.x, 3);

        follow.ChangeTarget(player, CameraFollow.FollowStyle.Lock);
        player.position = new Vector3(2, 3, 0);
        Host.Step();
        // Lock snaps the camera onto the target in a single step and keeps z at -10.
        Assert.True(cam.position == new Vector3(2, 3, -10));

        Transform mark = new GameObject("Mark").transform;
        mark.position = new Vector3(-5, -5, 0);
        // ChangeTarget without a style still snaps to the new mark in one step.
        follow.ChangeTarget(mark);
        Host.Step();
        Assert.True(cam.position == new Vector3(-5, -5, -10));

        follow.ChangeTarget(mark, CameraFollow.FollowStyle.Lazy);
        mark.position = new Vector3(5, -5, 0);
        Host.Step();
        // Lazy moves only part of the way in one step, so x has left -5 but not reached 5.
        Assert.InRange(cam.position.x, -4.99f, 4.9f);
        Assert.Equal(-10f, cam.position.z);
    }

    [Fact]
    public void HudShowsThePlayersValuesAndColours()
    {
        LoadQuietSurvival();
        HUDPanel hud = Scenes.Hud;
        Player.Hurt(80);
        Alien alien = SpawnAlien(0, 30, 0);
        Host.Step();
        alien.Kill();
        // A zero rate of fire lets the held button heat the gun until GunIsCooling turns true.
        Player.Combat.rateOfFire = 0;
        Host.SetButton("Fire", true);
        StepUntil(() => Player.Combat.GunIsCooling);
        Host.SetButton("Fire", false);
        // Alpha2 is held for 60 frames; afterwards the ammo icon is Icon_Heavy with a maximum of
        // 20.
        Host.SetKey(KeyCode.Alpha2, true);
        Host.Step(60);

        Assert.Equal("70/100 (0/s)", hud.healthCounter.text);
        Assert.Equal("0/50 (0/s)", hud.armorCounter.text);
        Assert.Equal(70f, hud.healthSlider.value, 1);
        // Each fill colour must equal its low colour blended toward its high colour by the
        // slider's fraction of 100, so 70 health gives low + 0.7 * (high - low).
        Assert.True(hud.healthLow + (hud.healthHigh - hud.healthLow) * (hud.healthSlider.value / 100) == hud.healthSlider.fillRect.GetComponent<Image>().color);
        Assert.True(hud.heatLow + (hud.heatHigh - hud.heatLow) * (hud.heatSlider.value / 100) == hud.heatSlider.fillRect.GetComponent<Image>().color);
        Assert.InRange(hud.heatSlider.value, 70f, 90f);
        Assert.True(hud.coolingTag.gameObject.activeSelf);
        Assert.Equal("10", hud.creditsCounter.text);
        Assert.Equal("2", hud.metalCounter.text);
        Assert.Equal(20f, hud.ammoSlider.maxValue);
        Assert.Equal("Icon_Heavy", hud.ammoIcon.sprite.name);
        Assert.Equal("Wave: 1", hud.survivalWaveTag.text);
        Assert.Equal("1", hud.totalEnemiesKilledCounter.text);
        // The progress slider's maximum matches the threats remaining in the wave, to one decimal
        // place.
        Assert.Equal(Survival.ThreatsRemaining, hud.survivalWaveProgressSlider.maxValue, 1);
        Assert.False(hud.bossGrouper.activeSelf);
    }

    [Fact]
    public void OneShotEffectRemovesItselfWhenItsParticlesAreDone()
    {
        LoadSurvival();
        Host.Step(50);
        Assert.NotNull(Find("Explosion"));
        // After 50 frames of Survival an Explosion exists, and StepUntil waits until Find no
        // longer returns it.
        StepUntil(() => Find("Explosion") == null, 20);
    }
}
