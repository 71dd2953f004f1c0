/*
 * Play tests for aliens and for the player's health, armour and augments. Each test loads the
 * quiet survival scene, spawns aliens by type index and x, y position or calls the player's damage
 * and augment methods, advances whole frames with Host.Step or StepUntil, and asserts fixed
 * numbers. Bar finds a floating bar by its name and by where it should stand on screen, so it
 * checks placement as well as existence. Waits are capped at a number of frames, so StepUntil
 * fails the test when an expected change never comes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActorTests : PlayTest
{
    // The actor's floating bar, found where it should stand: under the sprite, in screen pixels.
    static Slider Bar(Actor a, string name)
    {
        // Takes the point one sprite height below the actor and turns it into screen pixels. The
        // cast to Vector2 and back sets z to 0, dropping the depth that WorldToScreenPoint
        // returns, so the result can match the bar's pixel position. Example: a sprite 2 units
        // tall at (31, 2, 0) gives the world point (31, 0, 0).
        Vector3 at = (Vector2)Camera.main.WorldToScreenPoint(a.transform.position - new Vector3(0, a.Renderer.bounds.size.y, 0));
        // Vector3 == allows a difference under 1e-5. FirstOrDefault yields null when no bar has
        // both the name and the place.
        return Find("Canvas").GetComponentsInChildren<Slider>().FirstOrDefault(s => s.name == name && s.transform.position == at);
    }

    [Fact]
    public void KilledAlienTurnsGreyPlaysItsDeathThenPaysThePlayerAndGoes()
    {
        LoadQuietSurvival();
        Alien alien = SpawnAlien(0, 30, 0);
        Host.Step();
        // Moved after its first frame, so the bar must follow the alien to its new place by the
        // next check.
        alien.transform.position = new Vector3(31, 2, 0);
        Host.Step();
        Slider health = Bar(alien, "FloatingHealthBar");
        Assert.NotNull(health);
        Assert.NotNull(Bar(alien, "FloatingArmorBar"));
        Assert.Equal(20f, health.value);

        alien.Kill();
        Host.Step();
        // Right after the kill the alien is dead, can't be hurt and no longer collides, yet it
        // still exists.
        Assert.True(alien.IsDead && alien.IsInvincible && !alien.Collider.enabled);
        Assert.True(new Color(150 / 255f, 150 / 255f, 150 / 255f) == health.fillRect.GetComponent<Image>().color);
        // Twenty frames later the alien is still there and nothing has been paid, so the reward
        // waits for the death to finish.
        Host.Step(20);
        // Written with != rather than Assert.NotNull, so Object's own equality decides; in Unity a
        // destroyed object compares equal to null, which the later health == null check relies on
        // too.
        Assert.True(alien != null);
        Assert.Equal(0, Player.Credits);

        // Once the alien is gone its bar goes with it, and the kill pays 10 credits and 2 metal
        // and is counted once.
        StepUntil(() => alien == null, 30);
        Assert.True(health == null);
        Assert.Equal(10, Player.Credits);
        Assert.Equal(2, Player.Metal);
        Assert.Equal(1, Survival.TotalNumEnemiesKilled);
    }

    [Fact]
    public void ArmourTakesDamageFirstAndMinusOneMeansKillOrFull()
    {
        LoadQuietSurvival();
        // Starting at 100 health and 50 armour, 30 damage takes armour to 20. The next 30 damage
        // empties those 20, and the other 10 reach health, giving (90, 0).
        Player.Hurt(30);
        Assert.Equal((100f, 20f), (Player.Health, Player.Armor));
        Player.Hurt(30);
        Assert.Equal((90f, 0f), (Player.Health, Player.Armor));
        // Hurt(-5) changes nothing: Heal(5) and Shield(10) alone lead from (90, 0) to (95, 10).
        // Then -1 acts as a special value: Heal and Shield fill to the maximum, and Hurt kills.
        Player.Hurt(-5);
        Player.Heal(5);
        Player.Shield(10);
        Assert.Equal((95f, 10f), (Player.Health, Player.Armor));
        Player.Heal(-1);
        Player.Shield(-1);
        Assert.Equal((100f, 50f), (Player.Health, Player.Armor));
        // Healing is capped at the maximum of 100.
        Player.Heal(500);
        Assert.Equal(100f, Player.Health);
        Player.Hurt(-1);
        Assert.True(Player.IsDead);
        Assert.Equal(0f, Player.Health);
    }

    [Fact]
    public void AlertedAlienTurnsChasesAndFiresWhileTouchingThePlayerHurtsItAndKillsTheAlien()
    {
        LoadQuietSurvival();
        // Spawned 0.6 units away, it touches the player at once. Within two frames armour drops
        // from 50 to 40 and the alien dies.
        Alien toucher = SpawnAlien(0, 0.6f, 0);
        Host.Step(2);
        Assert.Equal(40f, Player.Armor);
        Assert.True(toucher.IsDead);

        Alien alien = SpawnAlien(0, 6, 0);
        Host.Step(20);
        // The alien 6 units to the right becomes alerted, faces left toward the player (up within
        // 0.05 of -x) and has moved closer. It then fires within 180 frames.
        Assert.Equal(Alien.State.Alerted, alien.CurrentState);
        Assert.True((alien.transform.up - Vector3.left).magnitude < 0.05f);
        Assert.True(alien.transform.position.x < 6);
        StepUntil(() => Find("AlienBullet(Clone)") != null, 180);
    }

    [Fact]
    public void SpeederJittersThenChargesAndBabyMetamorphosesIntoAnotherAlien()
    {
        LoadQuietSurvival();
        Alien speeder = SpawnAlien(1, 5, 0);
        Alien baby = SpawnAlien(2, -30, 0);
        // After 60 frames the speeder has moved, but by less than 0.3, so it jitters in place
        // before charging. The charge counts as seen if the speeder passes x = 3 or is destroyed
        // first.
        Host.Step(60);
        Vector3 p = speeder.transform.position;
        Assert.True(p != new Vector3(5, 0, 0) && (p - new Vector3(5, 0, 0)).magnitude < 0.3f);
        StepUntil(() => speeder == null || speeder.transform.position.x < 3, 120);

        // While changing, the baby becomes invincible and unable to move, and then it is
        // destroyed. Single then demands exactly one alien within 1 unit of its spot, of the
        // normal or the speeder kind; finding none or two throws.
        StepUntil(() => baby.IsInvincible, 300);
        Assert.False(baby.MovementAllowed);
        StepUntil(() => baby == null, 120);
        Alien grown = Alien.Aliens.Single(a => (a.transform.position - new Vector3(-30, 0, 0)).magnitude < 1);
        Assert.True(grown is AlienNormal || grown is AlienSpeeder);
    }

    [Fact]
    public void TimedAugmentAppliesShowsOnTheHudAndIsTakenBackAtItsEnd()
    {
        LoadQuietSurvival();
        // 70 damage takes all 50 armour and then 20 health, leaving 80. So the window of 88 to 92
        // expects about 10 health regained over the augment's 1 second.
        Player.Hurt(70);
        Player.GiveAugment(new Augment(Augment.Target.HealthRegen, Player, 0.1f, 1f, null, "Regen"));
        Assert.Equal(0.1f, Player.HealthRegen);
        Host.Step(12);
        // The HUD entry uses the duration as the slider's maximum, and after 12 frames the value
        // is expected between 0.7 and 0.9.
        AugmentInfo info = Scenes.Hud.augmentsContent.GetComponentInChildren<AugmentInfo>();
        Assert.Equal(1f, info.durationSlider.maxValue);
        Assert.InRange(info.durationSlider.value, 0.7f, 0.9f);

        StepUntil(() => Player.HealthRegen == 0, 70);
        float health = Player.Health;
        Assert.InRange(health, 88f, 92f);
        Assert.Empty(Player.Augments);
        // Thirty frames later the entry is gone and health has not moved, so regeneration ended
        // with the augment.
        Host.Step(30);
        Assert.True(info == null);
        Assert.Equal(health, Player.Health);
    }

    [Fact]
    public void OneShotAugmentsStayWhileTimedOnesAreTakenBackOnRemovalAndDeath()
    {
        LoadQuietSurvival();
        // A timed MaxArmor augment raises the maximum from 50 to 60. Removing a different Augment
        // that only shares the name Plating takes it off again, so removal here matches by name.
        Player.GiveAugment(new Augment(Augment.Target.MaxArmor, Player, 10, 30, null, "Plating"));
        Assert.Equal(60, Player.MaxArmor);
        Player.Augments.Remove(new Augment(Augment.Target.Empty, null, 0, 0, null, "Plating"));
        Assert.Equal(50, Player.MaxArmor);

        // Augments on Health and Armor with a 0.1 duration are not kept in the list, and their
        // result still holds 30 frames later. The -20 lands on armour first (50 to 30), the +5
        // brings armour to 35, and health stays 100.
        Player.GiveAugment(new Augment(Augment.Target.Health, Player, -20, 0.1f, null, "Hit"));
        Player.GiveAugment(new Augment(Augment.Target.Armor, Player, 5, 0.1f, null, "Patch"));
        Assert.Empty(Player.Augments);
        Host.Step(30);
        Assert.Equal((100f, 35f), (Player.Health, Player.Armor));

        // The timed +10 takes move speed from 15 to 25, and death takes it back and empties the
        // list.
        Player.GiveAugment(new Augment(Augment.Target.MoveSpeed, Player, 10, 30, null, "Speed"));
        Assert.Equal(25f, Player.Movement.moveSpeed);
        Player.Kill();
        Host.Step();
        Assert.Equal(15f, Player.Movement.moveSpeed);
        Assert.Empty(Player.Augments);
    }
}
