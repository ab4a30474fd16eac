// Stand-in for UnityEngine.SceneManagement: scenes are not shipped, so a load records the scene
// name, destroys the objects not kept by DontDestroyOnLoad and completes at once.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded => true;
        public int buildIndex => 0;
    }
    public static class SceneManager
    {
        internal static string sActive = "Main";
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene { name = sActive };
        public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
        public static void LoadScene(string name, LoadSceneMode mode)
        {
            // Here an additive load becomes the active scene and any load ends before the call
            // returns; Unity leaves the active scene alone on an additive load and loads in a
            // later frame.
            if (mode == LoadSceneMode.Single) Engine.LoadScene();
            // A scene's name is its file name, without the folder it is loaded from.
            sActive = System.IO.Path.GetFileName(name);
            Debug.Log("Scene loaded: " + name);
            sceneLoaded?.Invoke(GetActiveScene(), mode);
        }
        public static AsyncOperation LoadSceneAsync(string name)
        {
            LoadScene(name);
            return new AsyncOperation { isDone = true };
        }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            LoadScene(name, mode);
            return new AsyncOperation { isDone = true };
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);
    public class UnityEvent
    {
        event UnityAction mCalls;
        public void AddListener(UnityAction a) => mCalls += a;
        public void RemoveListener(UnityAction a) => mCalls -= a;
        public void RemoveAllListeners() => mCalls = null;
        public void Invoke() => mCalls?.Invoke();
    }
    public class UnityEvent<T0>
    {
        event UnityAction<T0> mCalls;
        public void AddListener(UnityAction<T0> a) => mCalls += a;
        public void RemoveListener(UnityAction<T0> a) => mCalls -= a;
        public void RemoveAllListeners() => mCalls = null;
        public void Invoke(T0 v) => mCalls?.Invoke(v);
    }
}
