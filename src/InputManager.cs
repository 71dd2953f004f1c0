using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// Shared manager for pointer selection and input-method tracking; every wrapper below switches the
/// current method to whichever device produced the input, raising OnInputMethodChanged each time it
/// is assigned.
/// </summary>
public class InputManager : Manager
{
    public enum InputMethod
    {
        MouseAndKeyboard,
        Gamepad
    }

    public delegate void InputMethodChangedAction();
    public event InputMethodChangedAction OnInputMethodChanged;

    public GameObject CurrentlySelectedObject { get; private set; }
    public GameObject LastSelectedObject { get; private set; }

    public GameObject CurrentlySelectedUIElement { get; private set; }
    public GameObject LastSelectedUIElement { get; private set; }

    public Vector3 LastClickedMousePosition { get { return lastClickedMousePosition; } }
    public Vector3 LastMousePosition { get { return lastMousePosition; } }

    /// <summary>
    /// True whenever the pointer differs from the position recorded at the end of the previous
    /// Update, so it reports movement since last frame.
    /// </summary>
    public bool MouseMoved { get { return LastMousePosition != Input.mousePosition; } }
    /// <summary>
    /// Between clicks the click position sits at 9999 on every axis, so this reads true unless a
    /// click is being held at its original spot.
    /// </summary>
    public bool MouseClickPositionMoved { get { return LastClickedMousePosition != Input.mousePosition; } }

    public bool GatheredInput { get; private set; }
    public RaycastHit ObjectHitData { get; private set; }
    public List<RaycastResult> UIElementHitsData { get; private set; }
	/// <summary>
	/// Throws when the last UI raycast hit nothing; check UIElementHitsData.Count first.
	/// </summary>
	public RaycastResult UIElementHitData { get { return UIElementHitsData[0]; } }

    public bool ShouldGatherInput { get { return !Game.IsPaused && !Manager.Game.IsFrozen; } }

    private Vector3 lastClickedMousePosition;
    private Vector3 lastMousePosition;
    private InputMethod currentInputMethod;
    public InputMethod CurrentInputMethod
    {
        get { return currentInputMethod; }
        // The event fires on every assignment, even when the method is unchanged, so listeners may
        // run several times per frame.
        private set { currentInputMethod = value; if (OnInputMethodChanged != null) { OnInputMethodChanged(); } }
    }

    void Awake()
    {
        ResetLastClickedMousePosition();

        UIElementHitsData = new List<RaycastResult>();
    }

	void Start()
	{
		// Any connected joystick name at startup makes gamepad the initial method; a click or
		// button later overrides it.
		if (Input.GetJoystickNames().Length > 0)
		{
			CurrentInputMethod = InputMethod.Gamepad;
		}
		else
		{
			CurrentInputMethod = InputMethod.MouseAndKeyboard;
		}
    }

    void Update ()
    {
        // Cleared every frame so it is true only in the frame the left button went down.
        GatheredInput = false;

        if (Input.GetMouseButtonDown(0))
        {
            CurrentInputMethod = InputMethod.MouseAndKeyboard;

            // The same ray feeds both the physics pick and the UI pick, so a click can select a
            // scene object and a UI element at once.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            SetObject(ray);
            SetUI(ray);
            lastClickedMousePosition = Input.mousePosition;
            GatheredInput = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // On release the current picks move into the Last fields before clearing, so readers
            // can still see what the finished click selected.
            LastSelectedObject = CurrentlySelectedObject;
            LastSelectedUIElement = CurrentlySelectedUIElement;

            CurrentlySelectedObject = null;
            CurrentlySelectedUIElement = null;

            ResetLastClickedMousePosition();
        }

        lastMousePosition = Input.mousePosition;
    }

    /// <summary>
    /// A thin wrapper function to Unitu's Input.GetButtonDown(String). This function checks *both* the passed in buttonName, and
    /// buttonName + "_Gamepad". It returns true if *either* buttons are pressed this frame. This function also sets what
    /// InputMethod the game is currently running, which can be useful for swapping out scripts for platform specific build (PC vs. PS4).
    /// </summary>
    /// <param name="buttonName">The name of the button in the Unity Input manager.</param>
    /// <returns></returns>
    public bool GetButtonDown(String buttonName)
    {
        try
        {
            // A name already carrying the suffix is read as gamepad input and is not suffixed
            // again.
            bool gamepad = buttonName.Contains("_Gamepad");

            if (!gamepad && Input.GetButtonDown(buttonName))
            {
                CurrentInputMethod = InputMethod.MouseAndKeyboard;
            }
            else if (gamepad && Input.GetButtonDown(buttonName))
            {
                CurrentInputMethod = InputMethod.Gamepad;
            }
            else if (!gamepad && Input.GetButtonDown(buttonName + "_Gamepad"))
            {
                CurrentInputMethod = InputMethod.Gamepad;
            }

            // Returns true if either the plain or the suffixed button went down; the suffixed
            // lookup runs even when the name already contains the suffix.
            return Input.GetButtonDown(buttonName) || Input.GetButtonDown(buttonName + "_Gamepad");
        }
        catch (ArgumentException)
        {
            // Unity throws ArgumentException for a button not set up in the Input manager; this
            // falls back to the plain name alone, which throws again if that name is the one
            // missing.
            return Input.GetButtonDown(buttonName);
        }
    }

    /// <summary>
    /// A thin wrapper function to Unitu's Input.GetButton(String). This function checks *both* the passed in buttonName, and
    /// buttonName + "_Gamepad". It returns true if *either* buttons are pressed. This function also sets what
    /// InputMethod the game is currently running, which can be useful for swapping out scripts for platform specific build (PC vs. PS4).
    /// </summary>
    /// <param name="buttonName">The name of the button in the Unity Input manager.</param>
    /// <returns></returns>
    public bool GetButton(String buttonName)
    {
        try
        {
            bool gamepad = buttonName.Contains("_Gamepad");

            if (!gamepad && Input.GetButton(buttonName))
            {
                CurrentInputMethod = InputMethod.MouseAndKeyboard;
            }
            else if (gamepad && Input.GetButton(buttonName))
            {
                CurrentInputMethod = InputMethod.Gamepad;
            }
            else if (!gamepad && Input.GetButton(buttonName + "_Gamepad"))
            {
                CurrentInputMethod = InputMethod.Gamepad;
            }

            // Same either-button rule as GetButtonDown, for held buttons.
            return Input.GetButton(buttonName) || Input.GetButton(buttonName + "_Gamepad");
        }
        catch (ArgumentException)
        {
            return Input.GetButton(buttonName);
        }
    }

    /// <summary>
    /// A thin wrapper function to Unitu's Input.GetAxisRaw(String). This function checks *both* the passed in axis, and
    /// axis + "_Gamepad". Returns the value of *one* based on the input method being used.
    /// This function also sets what InputMethod the game is currently running, which can be useful 
    /// for swapping out scripts for platform specific build (PC vs. PS4).
    /// </summary>
    /// <param name="axisName">The name of the axis in the Unity Input manager.</param>
    /// <returns></returns>
    public float GetAxisRaw(string axisName)
    {
        try
        {
            float value = 0;
            bool gamepad = axisName.Contains("_Gamepad");

            // The first nonzero reading wins, so keyboard input masks a simultaneous gamepad value
            // on the same axis.
            if (!gamepad && (value = Input.GetAxisRaw(axisName)) != 0)
            {
                CurrentInputMethod = InputMethod.MouseAndKeyboard;
            }
            else if (gamepad && (value = Input.GetAxisRaw(axisName)) != 0)
            {
                CurrentInputMethod = InputMethod.Gamepad;
            }
            else if (!gamepad && (value = Input.GetAxisRaw(axisName + "_Gamepad")) != 0)
            {
                CurrentInputMethod = InputMethod.Gamepad;
            }

            return value;
        }
        catch (ArgumentException)
        {
            // An undefined axis reads as zero here without changing the input method.
            return 0f;
        }
    }

    /// <summary>
    /// A thin wrapper function to Unitu's Input.GetAxis(String). This function checks *both* the passed in axis, and
    /// axis + "_Gamepad". Returns the value of *one* based on the input method being used.
    /// This function also sets what InputMethod the game is currently running, which can be useful 
    /// for swapping out scripts for platform specific build (PC vs. PS4).
    /// </summary>
    /// <param name="axisName">The name of the axis in the Unity Input manager.</param>
    /// <returns></returns>
    public float GetAxis(String axisName)
    {
        try
        {
            float value = 0;
            bool gamepad = axisName.Contains("_Gamepad");

            if (!gamepad && (value = Input.GetAxis(axisName)) != 0)
            {
                CurrentInputMethod = InputMethod.MouseAndKeyboard;
            }
            else if (gamepad && (value = Input.GetAxis(axisName)) != 0)
            {
                CurrentInputMethod = InputMethod.Gamepad;
            }
            else if (!gamepad && (value = Input.GetAxis(axisName + "_Gamepad")) != 0)
            {
                CurrentInputMethod = InputMethod.Gamepad;
            }

            return value;
        }
        catch (ArgumentException)
        {
            // An undefined axis reads as zero without changing the input method, as in GetAxisRaw.
            return 0f;
        }
    }

    void SetObject(Ray ray)
    {
        RaycastHit hitData;
        if (Physics.Raycast(ray, out hitData))
        {
            ObjectHitData = hitData;
            // ObjectHitData keeps the last successful hit; on a miss only the selected object is
            // cleared.
            CurrentlySelectedObject = hitData.collider.gameObject;
        }
        else
        {
            CurrentlySelectedObject = null;
        }
    }

    void SetUI(Ray ray)
    {
        PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
        pointerEventData.position = Input.mousePosition;
        // RaycastAll clears and refills the shared list, so earlier results are lost; index 0 is
        // the top-most hit.
        EventSystem.current.RaycastAll(pointerEventData, UIElementHitsData);
        CurrentlySelectedUIElement = UIElementHitsData.Count > 0 ? UIElementHitsData[0].gameObject : null;
    }

    private void ResetLastClickedMousePosition()
    {
        // 9999 on every axis marks "no click held", a point no real mouse position is expected to
        // reach.
        lastClickedMousePosition.x = lastClickedMousePosition.y = lastClickedMousePosition.z = 9999;
    }
}
