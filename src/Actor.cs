/*
 * Base behaviour for game actors: it holds health, armor, regeneration, credits, metal and
 * augments, and runs them through Unity's lifecycle. Awake gathers components, and Start calls
 * Initialize to fill health and armor. Start then builds floating bars for actors not tagged
 * Player, or finds the player's slider, and starts the regeneration and augment coroutines. Update
 * keeps the bars in step, starts Die once isDead is set, and holds velocity at zero while movement
 * is frozen. Hurt drains armor before health, and the Health setter flags death at zero. Die waits
 * out the animation tagged "Die", raises OnActorDeath and destroys non-player objects.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// required abstact class
public abstract class Actor : MonoBehaviour {
    // event to delegate all actor deaths to
    public static event DeathAction OnActorDeath;

    // delegate (template for functions) that this event is
    public delegate void DeathAction();

    // references to components attached to the actor at hand
    public Rigidbody2D Rbody { get; protected set; }
    public Collider2D Collider { get; protected set; }
    /// <summary>
    /// Anim and Renderer return element 0 of the arrays filled by GetComponentsInChildren, so an
    /// actor with no Animator or SpriteRenderer on itself or its children fails on that index.
    /// </summary>
    public Animator Anim { get { return Anims[0]; } } public Animator[] Anims { get; protected set; }
    public SpriteRenderer Renderer { get { return Renderers[0]; } } public SpriteRenderer[] Renderers { get; protected set; }
    /// <summary>
    /// Bounds.size is the world-space extent, so a sprite 1 wide and 2 tall gives (0, 2) here.
    /// </summary>
    public Vector2 PositionOfSpriteTip { get { return new Vector2(0, Renderer.bounds.size.y); } }
    public Vector2 LocalPositionOfSpriteBounds { get { return Renderer.bounds.size; } }
    /// <summary>
    /// Adding the Vector3 position to the Vector3 size and returning a Vector2 drops the z
    /// component.
    /// </summary>
    public Vector2 WorldPositionOfSpriteBounds { get { return transform.position + Renderer.bounds.size; } }
    public Vector2 PositionOfColliderTip { get { return new Vector2(0, Collider.bounds.size.y); } }
    public Vector2 LocalPositionOfColliderBounds { get { return Collider.bounds.size; } }
    public Vector2 WorldPositionOfColliderBounds { get { return transform.position + Collider.bounds.size; } }
    

    // attributes of the actor at hand
    public int maxHealth;
    public int maxArmor;
    public Color healthBarColor;
    protected int credits;
    protected int metal;
    protected float health;
    protected float armor;
    protected float healthRegen;
    protected float armorRegen;
    protected bool isDead;
    protected bool isInvincible;
    protected Slider healthBar;
    protected Slider armorBar;
    private bool isDying;
    protected bool movementAllowed = true;


    // 'getters' and 'setters' encapsulate fields to restrict how the fields value is modified
    public int Credits { get { return credits; } }
    public int Metal { get { return metal; } }
    public float Health {
        get { return health; }
        private set {
            health = value;
            // Values above maxHealth are clamped to it; zero or below clamps to 0 and sets isDead,
            // which only Initialize clears again.
            if (health > maxHealth) health = maxHealth;
            else if (health <= 0) {
                isDead = true;
                health = 0;
            }
        }
    }
    /// <summary>
    /// healthRegen is a fraction of maxHealth per second: 0.05 with maxHealth 200 gives 10 per
    /// second.
    /// </summary>
    public float HealthGainPerSecond { get { return healthRegen * maxHealth; } }
    public int MaxHealth { get { return maxHealth; } private set { maxHealth = value; } }
    public int MaxArmor { get { return maxArmor; } private set { maxArmor = value; } }
    public float ArmorGainPerSecond { get { return armorRegen * maxArmor; } }
    public float Armor {
        get { return armor; }
        private set {
            armor = value;
            // Armor is clamped to the range 0 to maxArmor and, unlike Health, never marks death.
            if (armor > maxArmor) armor = maxArmor;
            else if (armor < 0) armor = 0;
        }
    }
    public float HealthRegen { get { return healthRegen; } private set { healthRegen = value; } }
    public float ArmorRegen { get { return armorRegen; } private set { armorRegen = value; } }
    public bool IsDead { get { return isDead; } }
    public bool IsInvincible { get { return isInvincible; } }
    public bool MovementAllowed {
        get { return movementAllowed; }
        private set {
            // Without a Rigidbody2D the assignment is ignored entirely; otherwise false freezes
            // all position and rotation constraints.
            if (Rbody != null) {
                movementAllowed = value;
                if (value) Rbody.constraints = RigidbodyConstraints2D.None;
                else Rbody.constraints = RigidbodyConstraints2D.FreezeAll;
            }
        }
    }
    protected AugmentList augments = new AugmentList();
    public AugmentList Augments { get { return augments; } }

    /// <summary>
    /// Screen point one sprite height below the actor's position, where both floating bars are
    /// kept.
    /// </summary>
    Vector2 FloatingBarPosition { get { return Camera.main.WorldToScreenPoint(new Vector2(transform.position.x, transform.position.y - LocalPositionOfSpriteBounds.y)); } }

    // assigns the component references to the actor object
    protected virtual void EstablishReferences() {
        Rbody = GetComponent<Rigidbody2D>();
        // GetComponentsInChildren returns all components of the specified type found on the actor and its nested children
        Renderers = GetComponentsInChildren<SpriteRenderer>();
        Collider = GetComponent<BoxCollider2D>();
        Anims = GetComponentsInChildren<Animator>();
    }

    protected virtual void Awake() {
        // Start reads Renderer and Collider through these references, so they must be gathered in
        // Awake, before Start runs.
        EstablishReferences();
    }

    // called upon object initialization, on the first frame the object is active
    protected virtual void Start() {
        Initialize();
        // Only actors not tagged Player get painted floating bars; the player uses the scene
        // slider Sldr_Health and never gets an armorBar, which is why Update and OnDestroy also
        // check the tag.
        if (tag != "Player") {
            healthBar = Manager.UI.PaintOnCanvas(Manager.UI.FloatingHealthBarPrefab, FloatingBarPosition, Quaternion.identity).GetComponent<Slider>();
            healthBar.maxValue = maxHealth;
            healthBar.value = health;

            armorBar = Manager.UI.PaintOnCanvas(Manager.UI.FloatingArmorBarPrefab, FloatingBarPosition, Quaternion.identity).GetComponent<Slider>();
            armorBar.maxValue = maxArmor;
            armorBar.value = armor;
        } else {
            healthBar = GameObject.Find("Sldr_Health").GetComponent<Slider>();
        }
        StartCoroutine(Regenerate());
        StartCoroutine(UpdateAugments());
    }

    // called upon every frame the object is active
    protected virtual void Update() {
        if (tag != "Player") {
            healthBar.maxValue = maxHealth;
            healthBar.value = health;

            healthBar.transform.position = FloatingBarPosition;

            armorBar.maxValue = maxArmor;
            armorBar.value = armor;

            armorBar.transform.position = FloatingBarPosition;
        }
        // isDying is set inside Die, so this guard keeps the coroutine from starting again on
        // later frames.
        if (isDead && !isDying)
            StartCoroutine(Die());

        // Zeroing velocity every frame stops forces applied elsewhere from moving a frozen actor.
        if (!MovementAllowed)
            Rbody.velocity = Vector3.zero;
    }

    // sets all attributes for the actor at hand
    public virtual void Initialize() {
        // Runs from Start, so it uses the maxHealth and maxArmor values set before that frame.
        health = maxHealth;
        armor = maxArmor;
        isDead = false;
        isDying = false;
    }

    // depracated god worshipping shit
    public void AllowMovement(int boolean) {
        // 1 allows movement; any other value freezes it.
        MovementAllowed = boolean == 1;
    }

    // allows the actor to be able to move themselves
    public void AllowMovement(bool value) {
        MovementAllowed = value;
    }

    // triggered upon the actor's death, linked to their animation
    protected virtual void OnDeath() {
        // The null check covers the case where nothing has subscribed to the event.
        if (OnActorDeath != null) OnActorDeath();
    }

    // plays the death animation, then handles the actor's death
    IEnumerator Die() {
        // The collider is disabled and the actor made invincible first, so nothing can hit it
        // during the death animation.
        Collider.enabled = false;
        augments.EndAll();
        MakeInvincible();
        isDying = true;
        foreach (Animator a in Anims) a.SetBool("isDead", true);
        while (!Anim.GetCurrentAnimatorStateInfo(0).IsTag("Die")) yield return null;
        while (Anim.GetCurrentAnimatorStateInfo(0).IsTag("Die") && Anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f) yield return null;

        OnDeath();

        // The Player object is kept in the scene after its death handling.
        if (tag != "Player") Destroy(gameObject);
    }

    // running all the way in the background, where it constantly is able to regain its armor and health over time
    IEnumerator Regenerate() {
        // Every 0.1 seconds a tenth of the per-second gain is added, so 10 per second becomes +1
        // per tick, clamped by the setters.
        float updateWaitTime = 0.1f;
        while (true) {
            if (!isDead) {
                Health += HealthGainPerSecond * updateWaitTime;
                Armor += ArmorGainPerSecond * updateWaitTime;
            }
            yield return new WaitForSeconds(updateWaitTime);
        }
    }

    IEnumerator UpdateAugments() {
        // A zero wait resumes on a later frame, so Check runs about once per frame.
        float updateTime = 0f;
        while (true) {
            augments.Check();
            yield return new WaitForSeconds(updateTime);
        }
    }

    protected virtual void OnDestroy() {
        // Both bars exist only for non-player actors, and the null checks cover destruction before
        // Start has created them.
        if (tag != "Player" && healthBar != null && armorBar != null) {
            Destroy(armorBar.gameObject);
            Destroy(healthBar.gameObject);
        }
    }

    // methods to harm or heal the actor at hand
    public void Kill() {
        // The -1 sentinel makes Hurt set Health to 0 directly, bypassing invincibility.
        Hurt(-1);
    }
    public void Heal(int amount) {
        // A positive amount goes through the clamping setter; -1 writes the field straight to
        // full; 0 and other negatives do nothing.
        if (amount > 0) Health += amount;
        else if (amount == -1) health = maxHealth;
    }
    public void Shield(int amount) {
        if (amount > 0) Armor += amount;
        else if (amount == -1) armor = maxArmor;
    }
    /// <summary>
    /// Damage drains armor first, and only the overflow reaches health: with armor 5 and amount 8,
    /// armor becomes -3, so 3 goes to Health and armor is reset to 0.
    /// </summary>
    public void Hurt(int amount) {
        if (amount > 0) {
            if (!isInvincible) {
                armor -= amount;
                float negative = armor < 0 ? -armor : 0;
                if (armor < 0) armor = 0;
                Health -= negative;
                StartCoroutine(Flash(1));
            }
        } else if (amount == -1) Health = 0;
    }

    // rotates the actor so they face a certain point in space
    public void LookAtPoint(Vector3 point) {
        // Atan2 gives the angle from the x axis; subtracting 90 turns the sprite's up axis toward
        // the point, so a point straight to the right gives -90.
        Vector3 difference = point - transform.position;
        float rotation = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(rotation - 90, Vector3.forward);
    }

    // methods to trade credits and metal with another actor
    public void GiveCredits(Actor target, int amount) {
        // The transfer happens only for an amount from 1 up to the giver's balance and a non-null
        // target; otherwise neither side changes.
        if (amount > 0 && amount <= credits) {
            if (target != null) {
                credits -= amount;
                target.credits += amount;
            }
        }
    }
    public void GiveMetal(Actor target, int amount) {
        if (amount > 0 && amount <= metal) {
            if (target != null) {
                metal -= amount;
                target.metal += amount;
            }
        }
    }

    // makes the actor unable to be hurt
    internal void MakeInvincible() {
        isInvincible = true;
        // A grey fill on the floating health bar marks the actor as invincible until MakeVincible
        // restores healthBarColor.
        if (tag != "Player" && healthBar != null) healthBar.fillRect.GetComponent<Image>().color = new Color(150 / 255f, 150 / 255f, 150 / 255f);
    }

    // makes the actor able to be hurt
    internal void MakeVincible() {
        isInvincible = false;
        if (tag != "Player" && healthBar != null) healthBar.fillRect.GetComponent<Image>().color = healthBarColor;
    }

    // simply flashes the actor's sprite(s)
    protected IEnumerator Flash(int numFlashes) {
        // Each flash is two 0.05-second steps, alpha 0.8 then 1, so Flash(1) lasts 0.1 seconds;
        // the final loop restores full alpha.
        float alphaChange = 0.2f;
        float flashWaitTime = 0.05f;
        bool darken = true;
        for (int i = 0; i < numFlashes * 2; i++) {
            if (darken) {
                foreach (SpriteRenderer r in Renderers) r.color = new Color(r.color.r, r.color.g, r.color.b, 1 - alphaChange);
            } else {
                foreach (SpriteRenderer s in Renderers) s.color = new Color(s.color.r, s.color.g, s.color.b, 1);
            }
            darken = !darken;
            yield return new WaitForSeconds(flashWaitTime);
        }
        foreach (SpriteRenderer s in Renderers) s.color = new Color(s.color.r, s.color.g, s.color.b, 1);
    }

    /// <summary>
    /// The mod is added to the chosen stat; the max stats cast it to int, which truncates, so 2.7
    /// adds 2.
    /// </summary>
    internal void AugmentField(Augment.Target targetField, float mod) {
        switch (targetField) {
            case Augment.Target.ArmorRegen:
                ArmorRegen += mod;
                break;
            case Augment.Target.HealthRegen:
                HealthRegen += mod;
                break;
            case Augment.Target.MaxArmor:
                MaxArmor += (int) mod;
                break;
            case Augment.Target.MaxHealth:
                MaxHealth += (int) mod;
                break;
            case Augment.Target.MoveSpeed:
                if (this is Alien) ((Alien) this).moveSpeed += mod;
                else if (this is Player) ((Player) this).Movement.moveSpeed += mod;
                break;
            case Augment.Target.RateOfFire:
                if (this is Alien) ((Alien) this).Combat.rateOfFire += mod;
                else if (this is Player) ((Player) this).Combat.rateOfFire += mod;
                break;
            case Augment.Target.Health:
                if(mod > 0) Health += mod;
                else Hurt(-(int)mod);
                break;
            case Augment.Target.Armor:
                if (mod > 0) Armor += mod;
                else Hurt(-(int)mod);
                break;
        }
    }

    public void GiveAugment(Augment augment) {
        // Health and Armor augments are applied once through Check instead of being kept in the
        // list.
        if (augment.TargetField == Augment.Target.Health || augment.TargetField == Augment.Target.Armor) augment.Check();
        else augments.Add(augment);
    }

    public void GiveAugmentFromInspector(Augment augment) {
        // A fresh Augment is built from the desired values and bound to this actor, so the
        // passed-in instance is not added itself.
        Augment newS = new Augment(augment.desiredTarget, this, augment.desiredMod, augment.desiredDuration, augment.desiredIcon, augment.desiredName);
        if (newS.TargetField == Augment.Target.Health || newS.TargetField == Augment.Target.Armor) newS.Check();
        else augments.Add(newS);
    }
}
