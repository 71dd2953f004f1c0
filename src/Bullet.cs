using UnityEngine;

/// <summary>
/// Flies along its facing and hurts the first actor of another side that it touches.
/// </summary>
public class Bullet : MonoBehaviour
{
    [Tooltip("How much the bullet hurts the actor it hits.")]
    public int damage;
    [Tooltip("How far the bullet flies every second.")]
    public float speed;
    [Tooltip("How many seconds the bullet flies before it disappears.")]
    public float lifetime;

    // The tag of the actor that fired the bullet; actors with the same tag are not hurt.
    internal string shooterTag;

    private CountdownTimer lifeWatch;

    private void Start()
    {
        lifeWatch = new CountdownTimer(lifetime);
        lifeWatch.Start();
    }

    private void Update()
    {
        transform.Translate(Vector3.up * speed * Time.deltaTime);

        if (lifeWatch.Update())
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        Actor actor = other.GetComponent<Actor>();
        if (actor != null && other.tag != shooterTag)
        {
            actor.Hurt(damage);
            Destroy(gameObject);
        }
    }
}
