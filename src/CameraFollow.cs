/*
 * Moves the attached camera after a target transform each frame in one of four styles: easing
 * toward it, locking onto it, following the target's own movement once it leaves an inset screen
 * region, or staying put and pushing the target back inside that region. The inset margins are
 * viewport fractions picked by the active style through Bounds, and they are converted to world
 * coordinates for clamping and for random points. Update stores the target position at the end of
 * every frame so the threshold style can measure the target's movement on the next frame.
 */
using System;
using UnityEngine;


public class CameraFollow : MonoBehaviour
{
    /// <summary>
    /// Margins in viewport units, where 0 to 1 spans the view; top and right are measured inward
    /// from the far edges, bottom and left from the near edges.
    /// </summary>
    [Serializable]
    public class ViewportBounds
    {
        public float top;
        public float right;
        public float bottom;
        public float left;
        
        public ViewportBounds(float top, float right, float bottom, float left)
        {
            this.top = top;
            this.right = right;
            this.bottom = bottom;
            this.left = left;
        }

        public override string ToString()
		{
            return string.Format("Top: {0}\nRight: {1}\nBottom: {2}\nLeft: {3}", top, right, bottom, left);
        }
    }


    public enum FollowStyle { Lazy, Lock, Threshold, Immobile }
    // Describes what kind of camera follow behavior you get.

    public FollowStyle followStyle;
    [Tooltip("How quickly the camera follows the target when set to a lazy follow.")]
    public float followSpeed;

    public ViewportBounds thresholdBounds;
    public ViewportBounds immobileBounds;

    Transform target;
    Actor targetAsActor; // Targetasactor returns null if not an Actor.
    Vector3 lastPos = Vector3.zero;


    #region Our Getters

    public Transform Target { get { return target; } }
    public bool TargetOutOfBounds { get { return TargetOutOfHorizontalBounds || TargetOutOfVerticalBounds; } }

    public bool TargetOutOfHorizontalBounds
    {
        get
        {
            var viewportPoint = Camera.main.WorldToViewportPoint(target.position);
            // With right = 0.2 the target is out once its viewport x passes 0.8; with left = 0.1
            // it is out below 0.1.
            return viewportPoint.x > 1 - Bounds.right || viewportPoint.x < Bounds.left;
            // NOTE: Use the viewport here, since the Bounds we have are in viewport coordinates.
        } }

    public bool TargetOutOfVerticalBounds
    {
        get
        {
            var viewportPoint = Camera.main.WorldToViewportPoint(target.position);
            // Same test on y: top = 0.25 puts the upper limit at 0.75, and bottom is used directly
            // as the lower limit.
            return viewportPoint.y > 1 - Bounds.top || viewportPoint.y < Bounds.bottom;
            // NOTE: Use the viewport here, since the Bounds we have are in viewport coordinates.
        } }


    #region Bounds here since we're treating viewport coords as some kind of "bounds" stuff.

    /// <summary>
    /// Only the Threshold and Immobile styles have margins; every other style gets null here.
    /// </summary>
    public ViewportBounds Bounds
    {
        get { return    (followStyle == FollowStyle.Threshold) ? thresholdBounds :
                        (followStyle == FollowStyle.Immobile) ? immobileBounds : null; } }

        /// <summary>
        /// Reuses ViewportBounds to hold absolute world-space edges rather than margins: the inset
        /// top-right and bottom-left viewport corners are projected through the main camera, and
        /// their coordinates fill the four fields.
        /// </summary>
        public ViewportBounds ViewportBoundsInWorldCoords
        {
            get
            {
                var topRight = Camera.main.ViewportToWorldPoint(new Vector2(1 - Bounds.right, 1 - Bounds.top));
                var bottomLeft = Camera.main.ViewportToWorldPoint(new Vector2(Bounds.left, Bounds.bottom));
                return new ViewportBounds(topRight.y, topRight.x, bottomLeft.y, bottomLeft.x);
            }
        }

    #endregion

    #endregion



    void Awake()
    {
        // Initialization:
        targetAsActor = ReferenceEquals(target, null) ? null : target.gameObject.GetComponent<Actor>();
    }

    void Update()
    {
        switch (followStyle)
        {
            case FollowStyle.Lazy:
                // Moves each axis partway toward the target by the fraction followSpeed *
                // deltaTime and pins z at -10.
                transform.position = new Vector3(
                    Mathf.SmoothStep(transform.position.x, target.position.x, followSpeed * Time.deltaTime),
                    Mathf.SmoothStep(transform.position.y, target.position.y, followSpeed * Time.deltaTime),
                    -10);
                break;

            case FollowStyle.Lock:
                // Keeps the camera's own z so that only the x and y position tracks the target.
                transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
                break;

            case FollowStyle.Threshold:
				// The target's displacement since last frame, which is applied only along the axes
				// where the target is past a margin, so the camera moves with it at the edge.
				var velocity = target.position - lastPos;
                transform.Translate(
                    TargetOutOfHorizontalBounds ? velocity.x : 0,
                    TargetOutOfVerticalBounds ? velocity.y : 0, 0);
                break;

            case FollowStyle.Immobile:
                if (TargetOutOfHorizontalBounds)
                {
                    // Snaps the target back onto whichever world-space edge it crossed.
                    if (target.position.x > ViewportBoundsInWorldCoords.right)
                    {
                        target.position = new Vector3(ViewportBoundsInWorldCoords.right, target.position.y, target.position.z);
                    }
                    else if (target.position.x < ViewportBoundsInWorldCoords.left)
                    {
                        target.position = new Vector3(ViewportBoundsInWorldCoords.left, target.position.y, target.position.z);
                    }

                    // Additionally cancel the target's x velocity (so they don't rockwall infinitely):
                    if (targetAsActor != null)
                    {
                        // Stops horizontal motion of the Actor's body and keeps its vertical
                        // speed.
                        targetAsActor.Rbody.velocity = new Vector2(0, targetAsActor.Rbody.velocity.y);
                    }
                }

                if (TargetOutOfVerticalBounds)
                {
                    if (target.position.y > ViewportBoundsInWorldCoords.top)
                    {
                        target.position = new Vector3(target.position.x, ViewportBoundsInWorldCoords.top, target.position.z);
                    }
                    else if (target.position.y < ViewportBoundsInWorldCoords.bottom)
                    {
                        target.position = new Vector3(target.position.x, ViewportBoundsInWorldCoords.bottom, target.position.z);
                    }

                    // Additionally cancel the target's y velocity:
                    if (targetAsActor != null)
                    {
                        targetAsActor.Rbody.velocity = new Vector2(targetAsActor.Rbody.velocity.x, 0);
                    }
                }
                break;
        }

        // Need to preserve this for the Translate method, otherwise the camera won't follow
        // at all to the target.
        lastPos = target.position;
    }


    /// <summary>
    /// Refreshes the cached Actor lookup so that Immobile clamping can cancel the new target's
    /// velocity.
    /// </summary>
    public void ChangeTarget(Transform newTarget)
    {
        target = newTarget;
        targetAsActor = target.gameObject.GetComponent<Actor>();
    }

    /// <summary>
    /// Like the single-argument form, and it also switches style, so Bounds now follows the new
    /// style.
    /// </summary>
    public void ChangeTarget(Transform newTarget, FollowStyle newFollowStyle)
    {
        target = newTarget;
        followStyle = newFollowStyle;
        targetAsActor = target.gameObject.GetComponent<Actor>();
    }


    /// <summary>
    /// Picks x and y separately within the inset region's world edges; it reads Bounds, so the
    /// style must be Threshold or Immobile.
    /// </summary>
    public Vector2 GetRandomPositionWithinViewport()
    {
        Vector2 xBounds = new Vector2(ViewportBoundsInWorldCoords.left, ViewportBoundsInWorldCoords.right);
        Vector2 yBounds = new Vector2(ViewportBoundsInWorldCoords.bottom, ViewportBoundsInWorldCoords.top);
        return new Vector2(
            Manager.RandomFloatFromRange(xBounds),
            Manager.RandomFloatFromRange(yBounds));
    }
}
