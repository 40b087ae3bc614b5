// Stand-in for UnityEngine.SceneManagement: scenes by build index, LoadScene (applied at the end of
// the frame, or at once outside one) and sceneLoaded. Engine scenes are not written here: the
// game's own start code gives the build list through BuildSettings and makes each scene's objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get { return buildIndex >= 0 && buildIndex < BuildSettings.scenes.Count ? BuildSettings.scenes[buildIndex] : ""; } }
    }

    /// <summary>The stand-in's own: the build's scene list, which Unity keeps in its build settings.</summary>
    public static class BuildSettings
    {
        public static readonly List<string> scenes = new List<string>();
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { buildIndex = Host.activeScene }; }
        public static void LoadScene(string sceneName)
        {
            int index = BuildSettings.scenes.IndexOf(sceneName);
            if (index < 0) throw new ArgumentException("Scene '" + sceneName + "' is not in the build settings");
            LoadScene(index);
        }
        public static void LoadScene(int buildIndex)
        {
            if (Host.inFrame) Host.pendingScene = buildIndex;
            else DoLoad(buildIndex);
        }

        internal static void DoLoad(int buildIndex)
        {
            Host.UnloadScene();
            Host.activeScene = buildIndex;
            if (sceneLoaded != null) sceneLoaded(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset() { sceneLoaded = null; BuildSettings.scenes.Clear(); }
    }
}
