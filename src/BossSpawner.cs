using UnityEngine;

/// <summary>
/// Builds a boss from a random torso, head and legs where it stands, then removes itself.
/// </summary>
public class BossSpawner : MonoBehaviour
{
    /// <summary>
    /// The boss this spawner made; null once it is destroyed.
    /// </summary>
    public static AlienBoss Boss { get; private set; }

    [Tooltip("The boss that the parts are put on.")]
    public GameObject bossPrefab;
    [Tooltip("The torsos the boss can get.")]
    public Torso[] torsos;
    [Tooltip("The heads the boss can get.")]
    public Head[] heads;
    [Tooltip("The legs the boss can get.")]
    public Legs[] legs;

    private void Start()
    {
        Boss = Instantiate(bossPrefab, transform.position, Quaternion.identity).GetComponent<AlienBoss>();
        Boss.Build(torsos[Random.Range(0, torsos.Length)], heads[Random.Range(0, heads.Length)], legs[Random.Range(0, legs.Length)]);
        Destroy(gameObject);
    }
}
