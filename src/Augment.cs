using System;
using UnityEngine;

/// <summary>
/// A timed change to one of an actor's values. Health and Armor apply once and are never taken
/// back; every other target is taken back when its duration ends or when it is removed. Empty
/// changes nothing and only shows on the HUD.
/// </summary>
[Serializable]
public class Augment
{
    public enum Target { Empty, ArmorRegen, HealthRegen, MaxArmor, MaxHealth, MoveSpeed, RateOfFire, Health, Armor }

    [Tooltip("The value this augment changes.")]
    public Target desiredTarget;
    [Tooltip("How much the value changes.")]
    public float desiredMod;
    [Tooltip("How many seconds the change lasts.")]
    public float desiredDuration;
    [Tooltip("The icon shown on the HUD.")]
    public Sprite desiredIcon;
    [Tooltip("The name of the augment; an actor holds one augment of a name.")]
    public string desiredName;

    public Target TargetField { get { return desiredTarget; } }
    public Sprite Icon { get { return desiredIcon; } }
    public float Duration { get { return desiredDuration; } }
    public float RemainingSeconds { get { return timer != null ? timer.RemainingSeconds : desiredDuration; } }
    public bool Finished { get { return timer != null && timer.Finished; } }
    public bool IsDisplayedOnHUD { get; set; }
    public AugmentList List { get; internal set; }

    private Actor actor;
    private CountdownTimer timer;

    public Augment(Target target, Actor actor, float mod, float duration, Sprite icon, string name)
    {
        desiredTarget = target;
        this.actor = actor;
        desiredMod = mod;
        desiredDuration = duration;
        desiredIcon = icon;
        desiredName = name;
    }

    /// <summary>
    /// The first check applies the change and starts the duration; later checks take it back
    /// once the duration is over.
    /// </summary>
    public void Check()
    {
        if (timer == null)
        {
            actor.AugmentField(desiredTarget, desiredMod);
            timer = new CountdownTimer(desiredDuration);
            timer.Start();
        }
        else if (!Finished && timer.Update())
        {
            TakeBack();
        }
    }

    /// <summary>
    /// Takes the change back early, if it was applied and is still running.
    /// </summary>
    internal void End()
    {
        if (timer != null && !Finished)
        {
            TakeBack();
        }
    }

    private void TakeBack()
    {
        if (desiredTarget != Target.Health && desiredTarget != Target.Armor)
        {
            actor.AugmentField(desiredTarget, -desiredMod);
        }
    }
}
