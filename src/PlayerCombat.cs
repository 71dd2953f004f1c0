/*
 * Tracks gun heat and the loaded shot for the player. Firing adds heat, a coroutine drains it
 * every 0.1 seconds, and reaching the maximum blocks firing until heat is back at zero. Number
 * keys and the d-pad load one of four shot slots, skipping empty ones. Shot swaps go through
 * ChangeShot, and a countdown reverts a temporary primary to defaultPrimary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCombat : Combat
{
    [Tooltip("If the primary shot ever needs to revert, it can revert to this.")]
    public Shot defaultPrimary;
    [Tooltip("How much the gun heat is decremented by every second.")]
    public float gunHeatDecrementAmount;
    [Tooltip("The base value for how much the gun heat is incremented whenever the fun is fired.")]
    public float baseHeatIncrementAmount;

    /// <summary>
    /// Clamps heat to 0..maxGunHeat; reaching zero ends the cooling lockout, going past the maximum
    /// starts it.
    /// </summary>
    public float GunHeat { get { return gunHeat; } private set
        {
            gunHeat = value;

            if (gunHeat <= 0)
            {
                gunHeat = 0;
                gunCooling = false; // "cool the jets"
            }
            else if (gunHeat > maxGunHeat)
            {
                gunHeat = maxGunHeat;
                gunCooling = true; // "play it cool"
            }
        } }
    public float MaxGunHeat { get { return maxGunHeat; } }
    public bool GunIsCooling { get { return gunCooling; } }
    /// <summary>
    /// Once cooling starts, firing stays blocked until heat reaches zero, not just below the
    /// maximum; with maxGunHeat 100 and a drain of 10 per second that is a 10 second lockout.
    /// </summary>
    public override bool CanShoot => base.CanShoot && gunHeat < maxGunHeat && !gunCooling; // "can't shoot yet"

    /// <summary>
    /// The player's current loaded shot.
    /// </summary>
    public Shot LoadedShot { get; private set; }

    private float gunHeat;
    private bool gunCooling;
    private float maxGunHeat = 100;

    private CountdownTimer primaryShotTimer;

    protected override void Awake()
    {
        base.Awake();

        LoadedShot = PrimaryShot;
    }

    protected override void Start()
    {
        base.Start();

        StartCoroutine("UpdateGunHeat");
    }

    private void Update()
    {
        #region PRIMARY SHOT TIMER
        if (primaryShotTimer != null)
        {
            // When the temporary primary expires it is swapped back to defaultPrimary, and nulling
            // the timer makes the revert happen once.
            if (primaryShotTimer.Update())
            {
                ChangeShot(PrimaryShot, defaultPrimary);
                primaryShotTimer = null;
            }
        }
        #endregion

        #region INPUT
        if (InputInfo.ShouldGatherInput)
        {
            if (InputInfo.GetButton("Fire"))
            {
                if (LoadedShot.Shoot())
                {
                    // Heat is added to the field rather than through GunHeat, so no clamp runs
                    // here; reaching the maximum only sets the lockout flag.
                    gunHeat += baseHeatIncrementAmount;

                    if (gunHeat >= maxGunHeat)
                    {
                        gunCooling = true;
                    }
                }
            }

            // shot choosing, keyboard
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                if (PrimaryShot != null)
                {
                    LoadedShot = PrimaryShot;
                }
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                if (SecondaryShot != null)
                {
                    LoadedShot = SecondaryShot;
                }
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                if (TertiaryShot != null)
                {
                    LoadedShot = TertiaryShot;
                }
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                if (QuaternaryShot != null)
                {
                    LoadedShot = QuaternaryShot;
                }
            }

            // dpad, gamepad
            if (Input.GetAxisRaw("DPadVertical") > 0)
            {
                if (PrimaryShot != null)
                {
                    LoadedShot = PrimaryShot;
                }
            }
            if (Input.GetAxisRaw("DPadHorizontal") > 0)
            {
                if (SecondaryShot != null)
                {
                    LoadedShot = SecondaryShot;
                }
            }
            if (Input.GetAxisRaw("DPadVertical") < 0)
            {
                if (TertiaryShot != null)
                {
                    LoadedShot = TertiaryShot;
                }
            }
            if (Input.GetAxisRaw("DPadHorizontal") < 0)
            {
                if (QuaternaryShot != null)
                {
                    LoadedShot = QuaternaryShot;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Find an instance of a shot in the shot list equal to the current shot and replace it with the new one passed in.
    /// </summary>
    /// <param name="currentShot">The old shot to replace.</param>
    /// <param name="newShot">The shot to replace the new one with.</param>
    public void ChangeShot(Shot currentShot, Shot newShot)
    {
        // Captured before the swap, because afterwards LoadedShot still refers to the old shot and
        // has to be pointed at the new one.
        bool shotIsLoaded = LoadedShot == currentShot;

        // currentShot is expected to be in shots; the new shot takes its index and is initialized
        // with this component.
        int i = shots.FindIndex(x => x == currentShot);
        shots[i] = newShot;
        shots[i].Initialize(this);

        if (shotIsLoaded)
        {
            LoadedShot = shots[i];
        }
    }

    public void TemporarilyChangePrimaryShot(Shot newShot, float duration)
    {
        ChangeShot(PrimaryShot, newShot);

        // A later call replaces this timer, so the revert happens duration seconds after the most
        // recent temporary shot.
        primaryShotTimer = new CountdownTimer(duration);
        primaryShotTimer.Start();
    }

    /// <summary>
    /// Cool the gun by a certain amount.
    /// </summary>
    /// <param name="amount">How much gun heat will be reduced.</param>
    public void CoolGun(float amount)
    {
        // Goes through the setter, so cooling below zero clamps to 0 and ends any lockout.
        GunHeat -= amount;
    }

    /// <summary>
    /// Change the primary shot to its default.
    /// </summary>
    public void RestoreDefaultPrimary()
    {
        ChangeShot(PrimaryShot, defaultPrimary);
    }

    private IEnumerator UpdateGunHeat()
    {
        float updateWaitTime = 0.1f;

        while (true)
        {
            // Subtracting the decrement times the 0.1 second wait makes the drain
            // gunHeatDecrementAmount per second, e.g. 20 per second removes 2 each tick.
            GunHeat -= (gunHeatDecrementAmount * updateWaitTime);

            yield return new WaitForSeconds(updateWaitTime);
        }
    }
}
