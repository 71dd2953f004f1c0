/*
 * Turns player input into aiming and movement: the mouse or the right stick sets facing in Update,
 * and the move axes push the Rigidbody2D in FixedUpdate, both only while input is being gathered.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    public float moveSpeed;
    public float turnSpeed;

    private Rigidbody2D rbody;

    private InputManager InputInfo { get { return Manager.InputInfo; } }

    private void Awake()
    {
        rbody = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (InputInfo.ShouldGatherInput)
        {
            #region MOUSE AIMING
            if (InputInfo.CurrentInputMethod == InputManager.InputMethod.MouseAndKeyboard)
            {
                Manager.Game.Player.LookAtPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            }
            #endregion

            #region CONTROLLER AIMING
            float axisBuffer = 0.5f;
            // Any stick axis past 0.5 in either direction counts as aiming; below that the current
            // rotation is kept.
            if (InputInfo.GetAxis("Rotation_Horizontal_Gamepad") <= -axisBuffer || InputInfo.GetAxis("Rotation_Horizontal_Gamepad") >= axisBuffer || 
                InputInfo.GetAxis("Rotation_Vertical_Gamepad") <= -axisBuffer   || InputInfo.GetAxis("Rotation_Vertical_Gamepad") >= axisBuffer)
            {
                Vector2 input = new Vector2(InputInfo.GetAxisRaw("Rotation_Horizontal_Gamepad"), InputInfo.GetAxisRaw("Rotation_Vertical_Gamepad"));
                // Atan2 gives the angle from +x; subtracting 90 turns the sprite's up side toward
                // the stick, e.g. stick (0, 1) gives 90 and a rotation of 0.
                float rotation = Mathf.Atan2(input.y, input.x) * Mathf.Rad2Deg;

                transform.rotation = Quaternion.AngleAxis(rotation - 90, Vector3.forward);
            }
            #endregion
        }
    }

    private void FixedUpdate()
    {
        Vector2 velocity = Vector2.zero;
        #region CONTROLLER AND KEYBOARD MOVING
        if (InputInfo.ShouldGatherInput)
        {
            velocity = new Vector2(InputInfo.GetAxis("Horizontal"), InputInfo.GetAxis("Vertical"));
        }
        velocity *= moveSpeed * Time.fixedDeltaTime;
        #endregion

        // Adds to the existing velocity rather than setting it, so held input keeps accelerating
        // the body; with no input nothing is added.
        rbody.velocity += velocity;
    }
}
