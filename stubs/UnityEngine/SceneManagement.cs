// Stand-in for UnityEngine.SceneManagement: no scene files here; a load, at the end of the frame, destroys the
// root objects not kept by DontDestroyOnLoad, names the active scene and raises sceneLoaded (the host builds it there).
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        internal static string active = "";

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(active);

        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        internal static void Loaded(string sceneName)
        {
            active = sceneName;
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try
                {
                    handler(new Scene(sceneName), LoadSceneMode.Single);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
