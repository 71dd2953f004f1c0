/*
 * Destroys its GameObject once the attached ParticleSystem has no live particles left.
 */
using UnityEngine;

public class OneShotParticleSystem : MonoBehaviour
{
    private ParticleSystem ps;

    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

    private void Update()
    {
        if (!ps.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
