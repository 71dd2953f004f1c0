using UnityEngine;

/// <summary>
/// Base for the boss parts; the sprite is what AlienBoss.Build shows for the part.
/// </summary>
public class BodyPart : MonoBehaviour
{
    [Tooltip("The sprite that shows this part on the boss.")]
    public Sprite sprite;

    public Sprite Sprite { get { return sprite; } }
}
