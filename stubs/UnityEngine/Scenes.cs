// Stand-in for UnityEngine.SceneManagement: scenes by build index, LoadScene (applied at the end of
// the frame, or at once outside one) and sceneLoaded. Engine scenes are not written here: the
// game's own start code gives the build list through BuildSettings and makes each scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get { return buildIndex >= 0 && buildIndex < BuildSettings.scenes.Count ? BuildSettings.scenes[buildIndex] : ""; } }
        public bool isLoaded { get { return buildIndex == Host.activeScene; } }
        public bool IsValid() { return buildIndex >= 0; }
        public GameObject[] GetRootGameObjects() { int b = buildIndex; return Host.Roots().Where(g => g.scene == b).ToArray(); }
    }

    /// <summary>The stand-in's own: the build's scene list, which Unity keeps in its build settings.</summary>
    public static class BuildSettings
    {
        public static readonly List<string> scenes = new List<string>();
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCountInBuildSettings { get { return BuildSettings.scenes.Count; } }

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
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(int buildIndex) { LoadScene(buildIndex); return new AsyncOperation(); }

        internal static void DoLoad(int buildIndex)
        {
            Host.UnloadScene();
            Host.activeScene = buildIndex;
            Time.levelLoadTime = Time.time;
            if (sceneLoaded != null) sceneLoaded(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset() { sceneLoaded = null; BuildSettings.scenes.Clear(); }
    }
}
