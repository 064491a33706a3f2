// Stand-in for Unity: scenes, kept by name, each a builder that the host registers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;
        static Scene active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The host's call: the code that builds a scene, as its scene file would.</summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Loads at the end of this frame.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => active;

        /// <summary>Destroys what was not kept, builds the scene, raises sceneLoaded and carries out the destroys that asked for now.</summary>
        public static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded: it is not in the build.");
                return;
            }
            foreach (var go in Engine.objects.Where(o => o.transform.parent == null && !o.kept).ToArray()) Engine.DestroyTree(go);
            active = new Scene { name = name };
            Engine.Build(build);
            foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                try { handler(active, LoadSceneMode.Single); }
                catch (Exception e) { Engine.Report(e); }
            }
            Engine.DestroyDue();
        }
    }
}
