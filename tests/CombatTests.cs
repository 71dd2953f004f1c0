/*
 * Play tests of the player's controls and weapons. They set axes, buttons, keys and the mouse
 * through Host, advance frames, and check movement, aim, which shot is loaded, ammo, gun heat, and
 * the effects, timers and look of power-ups. Most tests release what they pressed, but the
 * rate-of-fire test relies on Fire staying held from its volley to its last frame. Waits are
 * capped at a number of frames, so StepUntil fails the test when an expected change never comes.
 */
using UnityEngine;
using Xunit;

public class CombatTests : PlayTest
{
    [Fact]
    public void PlayerMovesAimsAtTheMouseAndFiresItsLoadedShotIntoAnAlien()
    {
        LoadQuietSurvival();
        Host.SetAxis("Horizontal", 1);
        Host.SetAxis("Vertical", 1);
        Host.Step(30);
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("Vertical", 0);
        Vector3 p = Player.transform.position;
        Assert.True(p.x > 0.3f && p.y > 0.3f);
        // Velocity is zeroed so the player stays at p while the alien is placed 12 units to its
        // right.
        Player.Rbody.velocity = Vector2.zero;

        Alien alien = SpawnAlien(0, p.x + 12, p.y);
        // With the mouse on the alien's screen point, the player turns to face +x within 30
        // frames.
        Host.MousePosition = Camera.main.WorldToScreenPoint(alien.transform.position);
        Host.Step(30);
        Assert.True((Player.transform.up - Vector3.right).magnitude < 0.05f);
        // A single frame of Fire sends one shot: the alien's 20 health drops by 10, and the
        // player's armour stays at 50.
        Host.SetButton("Fire", true);
        Host.Step();
        Host.SetButton("Fire", false);
        StepUntil(() => alien.Health < 20, 90);
        Assert.Equal(10f, alien.Health);
        Assert.Equal(50f, Player.Armor);
    }

    [Fact]
    public void ShotsFollowKeysDPadAndStickWhileRateOfFireAmmoAndHeatLimitFiring()
    {
        LoadQuietSurvival();
        PlayerCombat combat = Player.Combat;
        // The right stick turns the player in a single frame.
        Host.SetAxis("Rotation_Horizontal_Gamepad", 1);
        Host.Step();
        Host.SetAxis("Rotation_Horizontal_Gamepad", 0);
        Assert.True((Player.transform.up - Vector3.right).magnitude < 0.05f);
        // On the D-pad, right loads the secondary shot and up loads the primary. The number key 2
        // also selects the secondary.
        Host.SetAxis("DPadHorizontal", 1);
        Host.Step();
        Assert.Same(combat.SecondaryShot, combat.LoadedShot);
        Host.SetAxis("DPadHorizontal", -1); // no fourth shot: stays
        Host.Step();
        Assert.Same(combat.SecondaryShot, combat.LoadedShot);
        Host.SetAxis("DPadHorizontal", 0);
        Host.SetAxis("DPadVertical", 1);
        Host.Step();
        Host.SetAxis("DPadVertical", 0);
        Assert.Same(combat.PrimaryShot, combat.LoadedShot);
        Host.SetKey(KeyCode.Alpha2, true);
        Host.Step();
        Host.SetKey(KeyCode.Alpha2, false);
        Assert.Same(combat.SecondaryShot, combat.LoadedShot);

        // 0.15 s between shots: 4 in half a second, each costing ammo and 8 heat
        Host.SetButton("Fire", true);
        Host.Step(30);
        // 20 ammo less 4 shots leaves 16.
        Assert.Equal(16, combat.SecondaryShot.Ammo);
        Assert.InRange(combat.GunHeat, 20f, 24f);
        // With no heat per shot the gun never overheats, so the held Fire empties the ammo; after
        // that, Shoot reports failure.
        combat.baseHeatIncrementAmount = 0;
        StepUntil(() => combat.SecondaryShot.Ammo == 0);
        Host.Step(10);
        Assert.False(combat.SecondaryShot.Shoot());

        // Overheated, the gun stays locked until it has cooled right down to 0
        combat.baseHeatIncrementAmount = 8;
        // Fire is still held, so switching to the primary shot keeps firing until heat locks the
        // gun.
        Host.SetKey(KeyCode.Alpha1, true);
        StepUntil(() => combat.GunIsCooling);
        Host.SetKey(KeyCode.Alpha1, false);
        // No player bullet exists while the gun cools, even below 20 heat.
        StepUntil(() => combat.GunHeat < 20);
        Assert.Null(Find("PlayerBullet(Clone)"));
        // The lock lifts only at exactly 0, and the still-held Fire shoots on the very next frame.
        StepUntil(() => !combat.GunIsCooling);
        Assert.Equal(0f, combat.GunHeat);
        Host.Step();
        Assert.NotNull(Find("PlayerBullet(Clone)"));
    }

    [Fact]
    public void ShotPowerUpLoadsItsShotForItsTimeWithAHudEntry()
    {
        LoadQuietSurvival();
        // Power-up 0 is placed at the origin, where it is picked up within two frames.
        Spawn<PowerUp>(Survival.powerUpPrefabs[0], Vector3.zero);
        Host.Step(2);
        Assert.Equal(0, PowerUp.NumPowerUps);
        Assert.Equal("PowerBullet", Player.Combat.LoadedShot.bulletPrefab.name);
        // The pickup swaps the primary slot's bullet for PowerBullet, loads that slot, and adds
        // one augment with a HUD icon.
        Assert.Same(Player.Combat.PrimaryShot, Player.Combat.LoadedShot);
        Assert.Equal("Power Up Shot", Assert.Single(Player.Augments).desiredName);
        Host.Step(10);
        AugmentInfo info = Scenes.Hud.augmentsContent.GetComponentInChildren<AugmentInfo>();
        Assert.Equal("Icon_PowerShot", info.icon.sprite.name);

        // Within 660 frames the plain bullet is back, and one frame later the augment and its HUD
        // entry are gone.
        StepUntil(() => Player.Combat.LoadedShot.bulletPrefab.name == "PlayerBullet", 660);
        Host.Step();
        Assert.Empty(Player.Augments);
        Assert.True(info == null);
    }

    [Fact]
    public void PowerUpAugmentsAndBenefitsAreGivenOnPickupAndTheAugmentsEnd()
    {
        LoadQuietSurvival();
        PlayerCombat combat = Player.Combat;
        // 100 damage leaves 50 health and no armour, and 20 frames of secondary fire use ammo and
        // build heat, so the pickups have something to restore.
        Player.Hurt(100);
        Host.SetKey(KeyCode.Alpha2, true);
        Host.SetButton("Fire", true);
        Host.Step(20);
        Host.SetButton("Fire", false);
        Assert.True(combat.SecondaryShot.Ammo < 20 && combat.GunHeat > 0);

        // Power-ups 2 and 1 together restore health to 100 and armour to 50, refill the secondary
        // to 20 and clear heat. They also raise speed from 15 to 25 and maximum health from 100 to
        // 150, and cut the time between shots from 0.15 to 0.1 (compared to 4 places).
        Spawn<PowerUp>(Survival.powerUpPrefabs[2], Vector3.zero);
        Spawn<PowerUp>(Survival.powerUpPrefabs[1], Vector3.zero);
        Host.Step(2);
        Assert.Equal((100f, 50f), (Player.Health, Player.Armor));
        Assert.Equal(20, combat.SecondaryShot.Ammo);
        Assert.Equal(0f, combat.GunHeat);
        Assert.Equal((25f, 150), (Player.Movement.moveSpeed, Player.MaxHealth));
        Assert.Equal(0.1f, combat.rateOfFire, 4);

        // Emptiness is checked by asking the Augments enumerator for a first item. Once every
        // augment has ended, speed, maximum health and rate of fire are back to their starting
        // values.
        StepUntil(() => !Player.Augments.GetEnumerator().MoveNext(), 500);
        Assert.Equal((15f, 100), (Player.Movement.moveSpeed, Player.MaxHealth));
        Assert.Equal(0.15f, combat.rateOfFire, 4);
    }

    [Fact]
    public void PowerUpBobsSpinsFlashesOnlyInItsSecondHalfAndExpires()
    {
        LoadQuietSurvival();
        // Placed at (4, 3), away from the player, so it lives out its whole time. Its rotation
        // changes between two frames, so it spins.
        PowerUp powerUp = Spawn<PowerUp>(Survival.powerUpPrefabs[2], new Vector3(4, 3, 0));
        SpriteRenderer sprite = powerUp.GetComponent<SpriteRenderer>();
        Host.Step();
        Quaternion turn = powerUp.transform.rotation;
        Host.Step();
        Assert.True(powerUp.transform.rotation != turn);
        // low and high start at the spawn height 3 and track the lowest and highest y. early
        // records any transparency in the first 4 seconds, and late records any alpha under 0.9.
        float start = Time.time, low = 3, high = 3;
        bool early = false, late = false;
        StepUntil(() =>
        {
            if (powerUp == null) return true;
            float y = powerUp.transform.position.y;
            (low, high) = (Mathf.Min(low, y), Mathf.Max(high, y));
            early |= sprite.color.a < 1 && Time.time - start < 4;
            late |= sprite.color.a < 0.9f;
            return false;
        }, 800);
        // It expires 8 to 12.1 seconds after the start, bobs 0.03 to 0.061 units from lowest to
        // highest, and flashes only in its later part.
        Assert.InRange(Time.time - start, 8f, 12.1f);
        Assert.InRange(high - low, 0.03f, 0.061f);
        Assert.False(early);
        Assert.True(late);
    }
}
