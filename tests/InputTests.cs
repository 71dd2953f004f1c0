/*
 * Checks the input wrapper in two ways. The reported input method switches to whichever device was
 * read last, the submit hint sprite follows that method, and mouse clicks record the UI element
 * under the pointer. The axis and button wrappers fall back between a name and its _Gamepad twin
 * when the input settings lack one of them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Method = InputManager.InputMethod;

public class InputTests : GameTest
{
    [Fact]
    public void InputMethodFollowsTheLastDeviceAndClicksRecordTheUiElementAndHintsFollow()
    {
        InputManager input = Manager.InputInfo;
        Image hint = Find("SubmitHint").GetComponent<Image>();
        Assert.Equal(Method.MouseAndKeyboard, input.CurrentInputMethod);
        Assert.Equal("Hint_Submit_Keyboard", hint.sprite.name);

        // UIManager reads Cancel through the wrapper, which also reads Cancel_Gamepad.
        Press("Cancel_Gamepad");
        // Pressing only the gamepad twin of Cancel is enough to flip the method to Gamepad and
        // swap the hint sprite.
        Assert.Equal(Method.Gamepad, input.CurrentInputMethod);
        Assert.Equal("Hint_Submit_Gamepad", hint.sprite.name);

        GameObject title = Scenes.TitleAnimator.gameObject;
        Host.MousePosition = title.transform.position;
        Host.SetMouseButton(0, true);
        Host.Step();
        // Holding the left button over the title makes it the current element and flips the method
        // back to mouse and keyboard.
        Assert.Same(title, input.CurrentlySelectedUIElement);
        Assert.Equal(Method.MouseAndKeyboard, input.CurrentInputMethod);
        Assert.Equal("Hint_Submit_Keyboard", hint.sprite.name);
        Host.SetMouseButton(0, false);
        Host.Step();
        // Releasing the button clears the current element but keeps it as the last one selected.
        Assert.Null(input.CurrentlySelectedUIElement);
        Assert.Same(title, input.LastSelectedUIElement);
    }

    [Fact]
    public void WrappersFallBackForNamesTheInputSettingsLack()
    {
        InputManager input = Manager.InputInfo;
        Host.SetAxis("Vertical_Gamepad", -1);
        Assert.Equal(-1f, input.GetAxis("Vertical"));
        Assert.Equal(Method.Gamepad, input.CurrentInputMethod);
        // Keyboard masks the gamepad twin.
        Host.SetAxis("Vertical", 0.5f);
        // Both names now read non-zero, and the result is the keyboard's 0.5, not the gamepad's
        // -1, with the method following the keyboard.
        Assert.Equal(0.5f, input.GetAxisRaw("Vertical"));
        Assert.Equal(Method.MouseAndKeyboard, input.CurrentInputMethod);

        // Fire has no Fire_Gamepad twin in the input settings.
        Assert.False(input.GetButtonDown("Fire"));
        Assert.False(input.GetButton("Fire"));
        Host.SetButton("Fire", true);
        Assert.True(input.GetButtonDown("Fire"));
        Assert.True(input.GetButton("Fire"));

        // A _Gamepad name (no Pause_Gamepad_Gamepad twin), then a name missing altogether
        Host.SetButton("Pause_Gamepad", true);
        Assert.True(input.GetButtonDown("Pause_Gamepad"));
        Assert.Equal(Method.Gamepad, input.CurrentInputMethod);
        // An axis missing from the settings reads 0 and leaves the method at Gamepad.
        Assert.Equal(0f, input.GetAxisRaw("Nothing"));
        Assert.Equal(Method.Gamepad, input.CurrentInputMethod);
        // DPadVertical has no DPadVertical_Gamepad twin: a zero reading keeps the method.
        Assert.Equal(0f, input.GetAxis("DPadVertical"));
        Assert.Equal(Method.Gamepad, input.CurrentInputMethod);
        // Unlike axes, buttons throw ArgumentException for a name found under neither form.
        Assert.Throws<ArgumentException>(() => input.GetButtonDown("Nothing"));
    }
}
