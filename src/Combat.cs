/*
 * Fires bullets for the object that carries it, through a list of shots that share one cooldown.
 * Awake binds each listed shot to this combat and fills its ammo, and AddShot does the same for
 * shots added later. A shot must be bound before Shoot runs. Shoot asks the combat's CanShoot,
 * spawns the bullet, and writes lastShotTime back onto the combat, so firing any shot delays every
 * other shot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for the player's and the aliens' weapons: the list of shots and the rate of fire.
/// </summary>
public class Combat : MonoBehaviour
{
    [Serializable]
    public class Shot
    {
        [Tooltip("The bullet this shot fires.")]
        public GameObject bulletPrefab;
        [Tooltip("The icon shown on the HUD; the bullet's sprite is shown when there is none.")]
        public Sprite icon;
        [Tooltip("How many bullets the shot holds; 0 means infinite.")]
        public int maxAmmo;

        public int Ammo { get; private set; }
        public bool IsInfinite { get { return maxAmmo == 0; } }
        public Sprite Sprite { get { return bulletPrefab.GetComponent<SpriteRenderer>().sprite; } }

        private Combat combat;

        public void Initialize(Combat combat)
        {
            this.combat = combat;
            RefillAmmo();
        }

        public void RefillAmmo()
        {
            Ammo = maxAmmo;
        }

        /// <summary>
        /// Fires one bullet along the shooter's facing when the combat can shoot and there is ammo.
        /// </summary>
        public bool Shoot()
        {
            // With rateOfFire 0.15, a shot at time 2.0 blocks all shots until 2.15. Infinite shots
            // (maxAmmo 0) skip the ammo check.
            if (!combat.CanShoot || (!IsInfinite && Ammo <= 0))
            {
                return false;
            }

            Transform shooter = combat.transform;
            // The bullet takes the shooter's tag so it passes through actors that share that tag.
            Instantiate(bulletPrefab, shooter.position, shooter.rotation).GetComponent<Bullet>().shooterTag = shooter.tag;
            combat.lastShotTime = Time.time;
            if (!IsInfinite)
            {
                Ammo--;
            }
            return true;
        }
    }

    [Tooltip("The shots this combat can fire; the first four are the primary to quaternary shots.")]
    public List<Shot> shots;
    [Tooltip("The least number of seconds between two shots.")]
    public float rateOfFire;

    public Shot PrimaryShot { get { return GetShot(0); } }
    public Shot SecondaryShot { get { return GetShot(1); } }
    public Shot TertiaryShot { get { return GetShot(2); } }
    public Shot QuaternaryShot { get { return GetShot(3); } }
    public List<Shot> Shots { get { return shots; } }

    public virtual bool CanShoot { get { return Time.time - lastShotTime >= rateOfFire; } }

    protected InputManager InputInfo { get { return Manager.InputInfo; } }

    /// <summary>
    /// Negative infinity lets CanShoot pass for the very first shot.
    /// </summary>
    private float lastShotTime = float.NegativeInfinity;

    protected virtual void Awake()
    {
        foreach (var shot in shots)
        {
            shot.Initialize(this);
        }
    }

    protected virtual void Start()
    {
    }

    public void AddShot(Shot shot)
    {
        shots.Add(shot);
        shot.Initialize(this);
    }

    private Shot GetShot(int index)
    {
        // An index past the list's end gives null, so QuaternaryShot is null when there are fewer
        // than four shots.
        return index < shots.Count ? shots[index] : null;
    }
}
