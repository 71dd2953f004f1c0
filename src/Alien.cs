using System.Collections.Generic;
using UnityEngine;

public class Alien : Actor {
    // event to delegate alien deaths to
    public static event DeathAction OnAlienDeath;

	// list of all active aliens, useful for referencing all aliens at will
	public static List<Alien> Aliens { get; private set; } = new List<Alien>();
	public static int NumAliens { get { return Aliens.Count; } }
	

    // the states an alien's behaviour can be in
    public enum State { Waiting, Searching, Alerted }

    // references to components attached to the alien
	public AlienCombat Combat { get; private set; }

    // attributes unique to the alien at hand
	[Tooltip("The closest the alien will ever attempt to get to the player before stopping.")]
	public float minimumDistanceFromPlayer;
	[Tooltip("A relatively arbitrary number that represents how quickly the alien moves.")]
	public float moveSpeed;
	[Tooltip("The maximum distance away the player the alien can be and still be alerted to the player's presence.")]
	public float alertDistance;
	[Tooltip("What this alien should rest at (this value should mostly be Waiting or Patrolling).")]
	public State defaultState;

    // is the alien currently close enough to the player?
	public bool IsWithinMinimumDistanceFromPlayer { get { return Vector3.Distance(transform.position, Manager.Game.Player.transform.position) <= minimumDistanceFromPlayer; } }
    // can the player sense the alien?
    public bool PlayerWithinAlertDistance { get { return Vector3.Distance(transform.position, Manager.Game.Player.transform.position) <= alertDistance; } }

	// is the alien currently doing something?
	public State CurrentState { get; protected set; }

	protected override void EstablishReferences() {
		base.EstablishReferences();
		
		Combat = GetComponent<AlienCombat>();
	}

	protected override void Awake() {
		base.Awake();

		// Registered in Awake so that the alien is counted before any Start runs.
		Aliens.Add(this);
    }

    protected override void Start() {
		base.Start();
    }

    protected override void Update() {
		base.Update();

		// special case that sets alien to alerted if it can sense the player
		if (PlayerWithinAlertDistance) CurrentState = State.Alerted;

		// what to do currently
        switch (CurrentState) {
			case State.Waiting:

				break;
			case State.Searching:

				break;
			case State.Alerted:
				AlertedActions();
				LookAtPoint(Manager.Game.Player.transform.position);
				break;
		}
	}

	public override void Initialize() {
		base.Initialize();
		Combat.rateOfFire = Manager.RandomFloatFromRange(Combat.rateOfFireRange);
		// Reward is half the sum of the maxima, e.g. 100 health and 50 armour gives 75 credits and
		// 18 metal after integer division.
		credits = (maxHealth + maxArmor) / 2;
		metal = credits / 4;
	}

	// this method tells the alien to move towards the player
	protected virtual void MoveToPlayer() {
		Vector2 moveVector = new Vector2(Manager.Game.Player.transform.position.x - transform.position.x, Manager.Game.Player.transform.position.y - transform.position.y);
		moveVector.Normalize();
		moveVector *= moveSpeed * Time.deltaTime;
		// Speed is added to velocity each frame instead of set, so the alien keeps accelerating
		// toward the player.
		this.Rbody.velocity += moveVector;
	}

    // this method tells the alien what to do when it can sense the player
	protected virtual void AlertedActions() {
		if (!IsWithinMinimumDistanceFromPlayer) MoveToPlayer();
	}

    // what to do when the alien collides with the player
    protected virtual void OnCollidesWithPlayer() {
        Manager.Game.Player.Hurt(MaxHealth / 2);
        // Touching the player deals half this alien's max health as damage, and the alien dies
        // from it.
        Kill();
    }

    protected void OnCollisionEnter2D(Collision2D other) {
        if (other.gameObject.tag == "Player") OnCollidesWithPlayer();
    }

    protected override void OnDeath() {
		base.OnDeath();
		if (OnAlienDeath != null) OnAlienDeath();

		// Removed before the payout; the whole remaining balance of credits and metal goes to the
		// player.
		Aliens.Remove(this);

		GiveCredits(Manager.Game.Player, credits);
		GiveMetal(Manager.Game.Player, metal);
	}

	// when disabled, stop all the coroutines on the alien
	void OnDisable() {
		StopAllCoroutines();
	}

	// destroy all the aliens and clear the list of active aliens
	internal static void DestroyAllAliens() {
		foreach (Alien a in Aliens) if (a != null) Destroy(a.gameObject);
		// The list is cleared at once, because Destroy takes effect later and OnDeath never runs
		// for these aliens.
		Aliens.Clear();
	}
}
