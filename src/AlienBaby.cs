using System.Collections;
using UnityEngine;

public class AlienBaby : Alien {
    [Tooltip("The range of values, in seconds, that the baby will wait before metamorphosing.")]
	public Vector2 timeUntilMetamorphoseRange;

    [Tooltip("The range of values, in seconds, that the baby will metamorphose before turning into a different alien.")]
    public Vector2 metamorphoseTimeRange;

    [Tooltip("The prefabs of all the other kinds of aliens this baby can become after metamorphosis.")]
    public GameObject[] possibleMetamorphoseResults;

    // variables used to manage the above variables (explained above in their namesakes)
	private float timeUntilMetamorphose;
	private float metamorphoseTime;
	private bool isMetamorphosing;

    // which alien this baby will metamorphose into
	Alien spawn;

    protected override void Start() {
		base.Start();
		
		// Both times are rolled once in Start, after the base Start has called Initialize.
		timeUntilMetamorphose = Manager.RandomFloatFromRange(timeUntilMetamorphoseRange);
		metamorphoseTime = Manager.RandomFloatFromRange(metamorphoseTimeRange);

		StartCoroutine(Metamorphose());
	}

    protected override void Update() {
        base.Update();

		// stuff to make the metamorphose look cool
        if (isMetamorphosing) transform.localRotation = Quaternion.identity;
    }

    protected override void AlertedActions() {
        // do nothing
    }

    protected override void OnCollidesWithPlayer() {
        // only damage/kill player if not metamorphosing
        if (!isMetamorphosing) base.OnCollidesWithPlayer();
    }

    IEnumerator Metamorphose() {
        yield return new WaitForSeconds(timeUntilMetamorphose);
        isMetamorphosing = true;
        Anim.SetTrigger("metamorphose");
        MakeInvincible();
        AllowMovement(false);
        // The collider is made solid and the body frozen, so the baby acts as a fixed obstacle
        // while it changes.
        Collider.isTrigger = false;
        Rbody.constraints = RigidbodyConstraints2D.FreezeAll;
        yield return new WaitForSeconds(metamorphoseTime);

        // spawn the new alien, turn off its movement, make this baby vincible again, and then kill it
        spawn = Instantiate(possibleMetamorphoseResults[Random.Range(0, possibleMetamorphoseResults.Length)], transform.position, Quaternion.identity).GetComponent<Alien>();
        spawn.AllowMovement(false);
        // Invincibility must end first, although Kill works through the -1 path anyway.
        MakeVincible();
        Kill();
    }

    private void FreezeSpawn() {
        spawn.AllowMovement(false);
    }

    private void UnfreezeSpawn() {
        spawn.AllowMovement(true);
    }
}
