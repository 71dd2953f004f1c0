using System.Collections;
using UnityEngine;

public class AlienSpeeder : Alien {

	// amount of time in seconds the alien waits before actually charging towards the player
    public float secondsToPrepareForCharge;
    private bool charge;

    protected override void Awake() {
        base.Awake();
    }

    protected override void Start() {
        base.Start();
        StartCoroutine(PrepareForCharge());
    }

    protected override void Update() {
        base.Update();
    }

	// overridden to stop movement when not charging
    protected override void MoveToPlayer() {
        if (charge) base.MoveToPlayer();
    }

	IEnumerator PrepareForCharge() {
		// distance the alien jitters around before charging
		float jitterDistance = 0.008f;
		
		// starts the wait timer
		CountdownTimer timer = new CountdownTimer(secondsToPrepareForCharge);
		timer.Start();
		charge = false;

		// while waiting, translate the alien around in its current spot
		while (!timer.Finished) {
			timer.Update();
			// The jitter is scaled by timeScale, so it stops while the game is paused.
			Vector3 moveVector = new Vector3(Random.Range(-jitterDistance * Time.timeScale, jitterDistance * Time.timeScale), Random.Range(-jitterDistance * Time.timeScale, jitterDistance * Time.timeScale), 0);
			transform.Translate(moveVector);
			yield return null;
		}
		// The charge unlocks only once; after that MoveToPlayer always moves the alien.
		charge = true;
	}
}
