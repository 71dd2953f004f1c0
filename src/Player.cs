/*
 * Player actor that fetches its combat and movement components, resets them on Initialize, and
 * raises a static event when it dies.
 */
using UnityEngine;

/// <summary>
/// This class manages everything to do with the player actor.
/// </summary>
public class Player : Actor
{
    public PlayerCombat Combat { get; private set; }
    public PlayerMove Movement { get; private set; }

    public static event DeathAction OnPlayerDeath;

    protected override void Awake()
    {
        base.Awake();

        Combat = GetComponent<PlayerCombat>();
        Movement = GetComponent<PlayerMove>();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Resets for a new life: collider on, dead animation off, vulnerability restored, default
    /// primary shot, full ammo, and a fully cooled gun, since CoolGun with the maximum clamps heat
    /// to zero.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        Collider.enabled = true;

        Anim.SetBool("isDead", false);

        MakeVincible();

        Combat.RestoreDefaultPrimary();
        foreach (var shot in Combat.Shots)
        {
            shot.RefillAmmo();
        }
        Combat.CoolGun(Combat.MaxGunHeat);
    }

    protected override void OnDeath()
    {
        base.OnDeath();

        OnPlayerDeath?.Invoke();
    }
}
