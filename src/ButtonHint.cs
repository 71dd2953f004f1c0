/*
 * Shows on a UI Image the hint sprite for one named button, picked to match the current input
 * method, and swaps it when that method changes. The sprite is set once at Start and again on each
 * input-method-changed event, which is subscribed only while the component is enabled; when no
 * sprite fits, the image turns fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonHint : MonoBehaviour
{
    [Tooltip("The name of the button that this button hint hints for.")]
    public string buttonName;

    /// <summary>
    /// Cached in Awake and used by SetSprite, so the object must also carry an Image.
    /// </summary>
    Image image;

    bool Mk
    {
        get => Manager.InputInfo.CurrentInputMethod == InputManager.InputMethod.MouseAndKeyboard;
    }
    bool Pad
    {
        get => Manager.InputInfo.CurrentInputMethod == InputManager.InputMethod.Gamepad;
    }
    UIManager.ButtonHintPrefabs Fabs
    {
        get => Manager.UI.buttonHintPrefabs;
    }

    void OnEnable()
    {
        Manager.InputInfo.OnInputMethodChanged += SetSprite;
    }
    void OnDisable()
    {
        Manager.InputInfo.OnInputMethodChanged -= SetSprite;
    }
    void Awake()
    {
        image = GetComponent<Image>();
    }
    void Start()
    {
        SetSprite();
    }
    void Update()
    {

    }

    void SetSprite()
    {
        image.sprite = GetAppropriateSprite();
        // An Image without a sprite still draws a plain rectangle, so zero alpha hides it.
        image.color = image.sprite != null ? new Color(1, 1, 1, 1) : new Color(0, 0, 0, 0);
    }
    Sprite GetAppropriateSprite()
    {
        // An unknown name, or an input method other than these two, falls through to null.
        switch (buttonName)
        {
            case "submit":

                if (Mk)
                { return Fabs.submit.mouseAndKeyboard; }
                else if (Pad)
                { return Fabs.submit.gamepad; }

                break;

            case "cancel":

                if (Mk)
                { return Fabs.cancel.mouseAndKeyboard; }
                else if (Pad)
                { return Fabs.cancel.gamepad; }

                break;

            case "shoot":

                if (Mk)
                { return Fabs.shoot.mouseAndKeyboard; }
                else if (Pad)
                { return Fabs.shoot.gamepad; }

                break;

            case "change weapon":

                if (Mk)
                { return Fabs.changeWeapon.mouseAndKeyboard; }
                else if (Pad)
                { return Fabs.changeWeapon.gamepad; }

                break;
        }

        return null;
    }
}
