/*
 * A pickup that spins, bobs and flashes for a random lifetime, then disappears. Each instance sits
 * in the static PowerUps list from Awake until OnDestroy, which DestroyAllPowerUps uses to clear
 * them all. When the player touches it, it swaps in a temporary primary shot with a matching HUD
 * augment, gives its augments, applies each benefit and destroys itself. Flashing holds still
 * until the second half of the lifetime, then speeds up as time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerUp : MonoBehaviour
{
    [Tooltip("When the power up is created, it's given a lifetime (in seconds) between these two values.")]
    public Vector2 lifetimeRange;
    [Tooltip("These are things that aren't augments, but that are given to the player only through power ups. Something like filling ammo or health are examples.")]
    public Benefit[] benefits;
    [Tooltip("The player's primary weapon will be replaced with this shot if there is one. If you don't want to give the player a shot with this power up, just don't fill in any of the fields.")]
    public ShotPowerUp shotPowerUp;
    public Augment[] augmentPowerUps;

    public static List<PowerUp> PowerUps { get; private set; } = new List<PowerUp>();
    public static int NumPowerUps { get { return PowerUps.Count; } }

    private float lifetime;
    private CountdownTimer lifeWatch;
    /// <summary>
    /// Starts at 0, so Flash changes nothing until Update first sets it.
    /// </summary>
    private float flashSpeed;
    private SpriteRenderer renderer;
    private float rotateSpeed = 300;

    [System.Serializable]
    public class Benefit
    {
        public enum BenefitType { None, FullAmmo, FullHealth, FullArmor, Heal, Shield, CoolGun }

        public BenefitType benefitType;
        [Tooltip("If the power up has a benefit that would apply a value (such as a Heal benefit), this is that value.")]
        public float mod;
    }

    [System.Serializable]
    public class ShotPowerUp
    {
        public Combat.Shot shot;
        [Tooltip("How long the shot will stay as the primary shot before reverting back to the default. You must give a duration, there is no support for infinite.")]
        public float duration;
    }

    private Color Color { get { return renderer.color; } set { renderer.color = value; } }

    private void Awake()
    {
        PowerUps.Add(this);

        renderer = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        StartCoroutine(Bob());
        StartCoroutine(Flash());

        // begin countdown to destruction
        lifetime = Random.Range(lifetimeRange.x, lifetimeRange.y);
        lifeWatch = new CountdownTimer(lifetime);
        lifeWatch.Start();
    }

    protected virtual void Update()
    {
        if (lifeWatch.Update())
        {
            Destroy(gameObject);
        }
        else if (lifeWatch.RemainingSeconds <= lifeWatch.TotalDuration / 2)
        {
            // Speed grows as the end nears: 3 seconds left gives 80 / 4 = 20, and it approaches 80
            // on the last frames.
            flashSpeed = (80 / (lifeWatch.RemainingSeconds + 1));
        }

        // Rotates about the y axis at 300 degrees per second, scaled by frame time.
        transform.Rotate(new Vector3(0, rotateSpeed * Time.deltaTime, 0));
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            // give augments/effects
            var player = collision.gameObject.GetComponent<Player>();
            // A null bulletPrefab marks an unfilled ShotPowerUp, so only a filled-in shot is
            // swapped in.
            if (shotPowerUp.shot.bulletPrefab != null)
            {
                player.Combat.TemporarilyChangePrimaryShot(shotPowerUp.shot, shotPowerUp.duration);
                // A new Augment with the same label is passed to Remove before the fresh one is
                // given; whether it matches an earlier one depends on how Augment compares
                // instances. The new augment lasts as long as the shot and uses its icon.
                player.Augments.Remove(new Augment(Augment.Target.Empty, null, 0, 0, null, "Power Up Shot"));
                player.GiveAugment(new Augment(Augment.Target.Empty, player, 0, shotPowerUp.duration, shotPowerUp.shot.icon, "Power Up Shot"));
            }

            foreach (var a in augmentPowerUps)
            {
                player.GiveAugmentFromInspector(a);
            }

            foreach (var b in benefits)
            {
                switch (b.benefitType)
                {
                    case Benefit.BenefitType.None:
                        break;

                    case Benefit.BenefitType.FullAmmo:
                        foreach (var shot in player.Combat.Shots)
                        {
                            shot.RefillAmmo();
                        }
                        break;
                    case Benefit.BenefitType.FullHealth:
                        // Heal and Shield take whole numbers, so mod is truncated, e.g. 12.7 heals
                        // 12.
                        player.Heal(player.MaxHealth);
                        break;
                    case Benefit.BenefitType.FullArmor:
                        player.Shield(player.MaxArmor);
                        break;
                    case Benefit.BenefitType.Heal:
                        player.Heal((int)b.mod);
                        break;
                    case Benefit.BenefitType.Shield:
                        player.Shield((int)b.mod);
                        break;
                    case Benefit.BenefitType.CoolGun:
                        player.Combat.CoolGun(b.mod);
                        break;
                }
            }

            // Removed after one pickup; OnDestroy then drops it from PowerUps.
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        PowerUps.Remove(this);
    }

    /// <summary>
    /// This moves the object up and down in a "bobbing" motion by using the sine wave.
    /// </summary>
    /// <returns></returns>
    private IEnumerator Bob()
    {
        // Eases toward 0.03 above or below the starting height and turns around within 0.01 of
        // each end, since Lerp alone never arrives; root is read once, so x and z stay fixed at
        // the start point.
        bool goingUp = true;
        float bobSpeed = 1;
        float distance = 0.03f;

        Vector3 root = transform.position;
        Vector3 up = new Vector3(root.x, (root.y + distance), root.z);
        Vector3 down = new Vector3(root.x, (root.y - distance), root.z);

        while (true)
        {
            if (goingUp)
            {
                transform.position = new Vector3(root.x, Mathf.Lerp(transform.position.y, up.y, bobSpeed * Time.deltaTime), root.z);

                if (transform.position.y > up.y - 0.01f)
                {
                    goingUp = false;
                }
            }
            else
            {
                transform.position = new Vector3(root.x, Mathf.Lerp(transform.position.y, down.y, bobSpeed * Time.deltaTime), root.z);

                if (transform.position.y < down.y + 0.01f)
                {
                    goingUp = true;
                }
            }

            yield return null;
        }
    } 

    protected IEnumerator Flash()
    {
        Color start = Color;

        float tolerance = 0.01f;
        float alphaChange = 0.5f;

        bool darken = true;

        while (true)
        {
            #region FLASHING
            if (darken == true)
            {
                // Darkens toward the start alpha minus 0.5, then brightens toward full alpha 1
                // rather than the start value, switching within 0.01 of each target.
                if (Color.a <= start.a - alphaChange + tolerance)
                {
                    darken = false;
                }
                else
                {
                    Color = new Color(Color.r, Color.g, Color.b, Mathf.Lerp(Color.a, start.a - alphaChange, flashSpeed * Time.deltaTime));
                }
            }
            else
            {
                if (Color.a >= 1 - tolerance)
                {
                    darken = true;
                }
                else
                {
                    Color = new Color(Color.r, Color.g, Color.b, Mathf.Lerp(Color.a, 1, flashSpeed * Time.deltaTime));
                }
            }
            #endregion

            yield return null;
        }
    }

    internal static void DestroyAllPowerUps()
    {
        // Destroy takes effect at the end of the frame, so OnDestroy's Remove does not change the
        // list during this loop; the null check skips entries already destroyed, and Clear empties
        // the list at once.
        foreach (var pup in PowerUps)
        {
            if (pup != null)
            {
                Destroy(pup.gameObject);
            }
        }

        PowerUps.Clear();
    }
}
