// Stand-in for the Unity engine (no renderer): Input, read from what the host holds down (Host.SetButton, SetKey, SetAxis, SetMouseButton).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        // The input settings: the names Input knows (Host.DefineButtons, Host.DefineAxes).
        internal static readonly HashSet<string> buttonNames = new HashSet<string>(), axisNames = new HashSet<string>();

        // What is held now, and what was held on the previous frame.
        internal static HashSet<string> buttons = new HashSet<string>(), lastButtons = new HashSet<string>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>(), lastAxes = new Dictionary<string, float>();
        internal static bool[] mouse = new bool[3], lastMouse = new bool[3];
        internal static string[] joysticks = new string[0];

        public static Vector3 mousePosition { get; internal set; }

        // True while any button, key or mouse button is held.
        public static bool anyKey => buttons.Count > 0 || keys.Count > 0 || mouse.Any(b => b);

        internal static void CheckButton(string name)
        {
            if (!buttonNames.Contains(name))
            {
                throw new ArgumentException("Input Button " + name + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
            }
        }

        internal static void CheckAxis(string name)
        {
            if (!axisNames.Contains(name))
            {
                throw new ArgumentException("Input Axis " + name + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
            }
        }

        public static bool GetButton(string buttonName)
        {
            CheckButton(buttonName);
            return buttons.Contains(buttonName);
        }

        // ...Down: held now and not on the previous frame; ...Up: the reverse.
        public static bool GetButtonDown(string buttonName) => GetButton(buttonName) && !lastButtons.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => !GetButton(buttonName) && lastButtons.Contains(buttonName);

        // No smoothing: the value the host set.
        public static float GetAxis(string axisName)
        {
            CheckAxis(axisName);
            return axes.TryGetValue(axisName, out float v) ? v : 0;
        }

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        internal static float LastAxis(string axisName) => lastAxes.TryGetValue(axisName, out float v) ? v : 0;

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
        public static bool GetMouseButton(int button) => mouse[button];
        public static bool GetMouseButtonDown(int button) => mouse[button] && !lastMouse[button];
        public static bool GetMouseButtonUp(int button) => !mouse[button] && lastMouse[button];
        public static string[] GetJoystickNames() => (string[])joysticks.Clone();

        // What is held now becomes the previous frame's state.
        internal static void EndFrame()
        {
            lastButtons = new HashSet<string>(buttons);
            lastKeys = new HashSet<KeyCode>(keys);
            lastAxes = new Dictionary<string, float>(axes);
            lastMouse = (bool[])mouse.Clone();
        }

        internal static void Clear()
        {
            buttons.Clear();
            keys.Clear();
            axes.Clear();
            Array.Clear(mouse, 0, mouse.Length);
            EndFrame();
            mousePosition = Vector3.zero;
            joysticks = new string[0];
        }
    }
}
