/*
 * Alien that starts its combat Fire coroutine after base setup, so it keeps shooting whenever in
 * range.
 */
using UnityEngine;

public class AlienNormal : Alien {
    protected override void Awake() {
        base.Awake();
    }

    // start makes it shoot
    protected override void Start() {
        base.Start();
        StartCoroutine(Combat.Fire());
    }

    protected override void Update() {
        base.Update();
    }
}
