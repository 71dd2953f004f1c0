// Stand-in for the Unity engine (no renderer): Host, the stand-in's own API through which a program plays the engine's part.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        // Exceptions thrown by messages, coroutines and listeners, caught and logged as Unity does.
        public static List<Exception> Errors { get; } = new List<Exception>();

        // The builder makes the scene's objects; SceneManager.LoadScene(name) runs it.
        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;

        // A root kept out of every scene; objects parented under it are part of the prefab and get
        // no messages.
        public static GameObject NewPrefab(string name) => new GameObject(name) { prefabRoot = true };

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame();
            }
        }

        // Destroys every scene object (kept ones too) and clears input, coroutines and time;
        // registered scenes, prefabs and the input settings stay.
        public static void Reset() => Engine.Reset();

        // The input settings: button and axis names.
        public static void DefineButtons(params string[] names) => Input.buttonNames.UnionWith(names);
        public static void DefineAxes(params string[] names) => Input.axisNames.UnionWith(names);

        // Held until changed.
        public static void SetButton(string name, bool held)
        {
            Input.CheckButton(name);
            Input.buttons.Remove(name);
            if (held)
            {
                Input.buttons.Add(name);
            }
        }

        public static void SetKey(KeyCode key, bool held)
        {
            Input.keys.Remove(key);
            if (held)
            {
                Input.keys.Add(key);
            }
        }

        public static void SetAxis(string name, float value)
        {
            Input.CheckAxis(name);
            Input.axes[name] = value;
        }

        public static void SetMouseButton(int button, bool held) => Input.mouse[button] = held;

        // Screen pixels.
        public static Vector3 MousePosition { get => Input.mousePosition; set => Input.mousePosition = value; }
        public static string[] JoystickNames { get => Input.joysticks; set => Input.joysticks = value ?? new string[0]; }

        // Moves the mouse to the element's centre, then button 0 down for a frame and up for one.
        public static void Click(GameObject uiElement)
        {
            MousePosition = uiElement.transform.position;
            SetMouseButton(0, true);
            Step();
            SetMouseButton(0, false);
            Step();
        }
    }
}
