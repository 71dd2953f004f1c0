// Stand-in for the Unity engine (no renderer): SceneManager, loading the scenes the host registered (Host.RegisterScene).
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) => this.name = name;

        public string name { get; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() => Engine.activeScene;

        // Destroys what isn't kept, raises sceneUnloaded, builds the scene (messages wait for the
        // end of the build), sends Awake and OnEnable, then raises sceneLoaded. Called during a
        // frame, it happens at the end of that frame.
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

        internal static void Raise(Scene scene, bool loaded)
        {
            try
            {
                if (loaded)
                {
                    sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
                }
                else
                {
                    sceneUnloaded?.Invoke(scene);
                }
            }
            catch (Exception e)
            {
                Engine.Log(e);
            }
        }

        internal static void ClearEvents()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}
