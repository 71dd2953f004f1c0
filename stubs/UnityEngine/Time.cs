// Stand-in for the Unity engine (no renderer): Time, Screen, Application and AudioListener.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        // Scaled seconds of the frame (FixedDeltaTime inside FixedUpdate); 0 while timeScale is 0.
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        // Scaled seconds since the start.
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Application
    {
        public static bool isPlaying => true;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }
}
