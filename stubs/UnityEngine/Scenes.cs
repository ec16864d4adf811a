// Stand-in for UnityEngine.SceneManagement and UnityEngine.Events: scenes are made by the builders
// the host registered (Engine.RegisterScene); a scene's path is "Assets/Scenes/<name>.unity".
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scenes come from the builders registered on Engine: LoadSceneAsync hands off to
    /// Engine.RequestLoad, and the unload calls act at once through Engine.UnloadNow. UnityEvent
    /// keeps only runtime listeners, with no serialized (persistent) calls as Unity's has.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly Engine.SceneState state;
        internal Scene(Engine.SceneState state) { this.state = state; }
        internal Engine.SceneState State => state;
        public string name => state?.name;
        public string path => state == null ? "" : "Assets/Scenes/" + state.name + ".unity";
    }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene> sceneUnloaded;

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.RequestLoad(sceneName, mode);

        public static void UnloadScene(string sceneName)
        {
            var state = Engine.loaded.FirstOrDefault(s => s.name == sceneName);
            if (state != null) Engine.UnloadNow(state);
        }

        public static void UnloadScene(Scene scene) { if (scene.State != null) Engine.UnloadNow(scene.State); }

        /// <summary>Unloads at once; the operation is already done.</summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            UnloadScene(sceneName);
            return new AsyncOperation { progress = 1, isDone = true };
        }

        public static Scene GetActiveScene() => new Scene(Engine.activeScene);
        public static Scene[] GetAllScenes() => Engine.loaded.Select(s => new Scene(s)).ToArray();

        internal static void RaiseUnloaded(Scene scene) => sceneUnloaded?.Invoke(scene);
        internal static void ClearListeners() => sceneUnloaded = null;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke() { foreach (var l in listeners.ToList()) l(); }
    }
}
