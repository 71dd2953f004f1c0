/*
 * Holds a legs part's fire-rate range and movement speed values.
 */
using UnityEngine;


public class Legs : BodyPart
{
    public Vector2 rateOfFireRange;
    public float moveSpeed;
}
