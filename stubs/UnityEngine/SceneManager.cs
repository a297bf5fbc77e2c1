// Stands in for UnityEngine.SceneManagement: scenes are built by builders the host registers by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        // The stand-in has one scene: its roots include the objects kept by DontDestroyOnLoad.
        public GameObject[] GetRootGameObjects()
        {
            return GameObject.All.Where(g => g.transform.parent == null && !g.prefab).ToArray();
        }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        static Scene _active = new Scene { name = "" };
        static string _pending;
        static AsyncOperation _operation;

        // Not Unity API: the host registers how each scene is built.
        public static void RegisterScene(string name, Action build)
        {
            Builders[name] = build;
        }

        public static Scene GetActiveScene()
        {
            return _active;
        }

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName);
        }

        // The load happens at the start of the next frame, as in Unity.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            _pending = sceneName;
            _operation = new AsyncOperation();
            return _operation;
        }

        internal static void LoadPending()
        {
            if (_pending == null)
            {
                return;
            }
            string name = _pending;
            AsyncOperation operation = _operation;
            _pending = null;
            PlayerPrefs.Save();
            foreach (GameObject go in GameObject.All.Where(g => g.transform.parent == null && !g.keep).ToList())
            {
                EngineLoop.DestroyNow(go);
            }
            _active = new Scene { name = name };
            Builders[name]();
            operation.isDone = true;
        }

        internal static void Reset()
        {
            _active = new Scene { name = "" };
            _pending = null;
            _operation = null;
        }
    }
}
