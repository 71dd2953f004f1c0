using System.Collections;
using UnityEngine;

public class AlienCombat : Combat {
	[Tooltip("The max and min values for the alien's rate of fire. Used to randomize the alien's rate of fire to stop all aliens with the same fire rate from firing at the same time.")]
	public Vector2 rateOfFireRange;
	[Tooltip("The range at which the alien will start shooting at the player.")]
	public float range;

    //whether the alien is close enough to be able to shoot at player
    public bool WithinRange { get { return Vector2.Distance(Manager.Game.Player.transform.position, transform.position) <= range; } }

    protected override void Awake() {
		base.Awake();
		rateOfFire = Manager.RandomFloatFromRange(rateOfFireRange);

	}

	protected override void Start() {
		base.Start();
	}

    // infinitely looping method to make constant shooty shoot
	public IEnumerator Fire() {
		while (true) {
			if (WithinRange) {
				// One shot is picked at random; if it fails to fire, the primary shot is tried. An
				// empty shots list makes the index invalid.
				int shotChance = Random.Range(0, shots.Count);
				if (!shots[shotChance].Shoot() && PrimaryShot != null) PrimaryShot.Shoot();
			}
			// rateOfFire is the number of seconds between attempts, so a bigger value fires less
			// often.
			yield return new WaitForSeconds(rateOfFire);
		}
	}

}
