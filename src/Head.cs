/*
 * Holds tuning values for a head part: distances, range and shots.
 */
using UnityEngine;


public class Head : BodyPart
{
    public float minimumDistanceFromPlayer;
    public float alertDistance;
    public float range;

    public Combat.Shot[] shots;
}
