// Stand-in for the Unity engine (not Unity itself): scene loading and Resources. Scene files are
// not read: the example registers, for each scene path, a builder that makes the scene in code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class AsyncOperation
    {
        internal string path;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Resources
    {
        private static string Root => Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

        /// <summary>The asset whose path under Assets/Resources, without extension, is path; null
        /// when there is none. A .mat gives a Material, a .prefab a GameObject asset.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Directory.Exists(Root)
                ? Directory.EnumerateFiles(Root, "*", SearchOption.AllDirectories).FirstOrDefault(f =>
                    Path.ChangeExtension(Path.GetRelativePath(Root, f), null).Replace('\\', '/') == path)
                : null;
            if (file == null) return null;
            string ext = Path.GetExtension(file);
            if (ext == ".mat" && typeof(T).IsAssignableFrom(typeof(Material)))
                return (T)(Object)new Material(Path.GetFileNameWithoutExtension(file));
            if (ext == ".prefab" && typeof(T).IsAssignableFrom(typeof(GameObject)))
                return (T)(Object)Prefab(File.ReadAllLines(file), Path.GetFileNameWithoutExtension(file));
            return null;
        }

        /// <summary>Reads a Unity-style YAML prefab: its name, and one component for each component
        /// class that heads a document.</summary>
        private static GameObject Prefab(string[] lines, string fileName)
        {
            string name = lines.Select(l => l.Trim()).Where(l => l.StartsWith("m_Name:"))
                .Select(l => l.Substring(7).Trim()).FirstOrDefault() ?? fileName;
            List<Type> components = new List<Type>();
            for (int i = 1; i < lines.Length; i++)
                if (lines[i - 1].StartsWith("---") && lines[i].EndsWith(":"))
                {
                    Type t = typeof(Object).Assembly.GetType("UnityEngine." + lines[i].TrimEnd(':'));
                    if (t != null && typeof(Component).IsAssignableFrom(t)) components.Add(t);
                }
            return new GameObject(name, true, components.ToArray());
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        private static Scene active;

        /// <summary>Stands in for the scene file at that path: the builder makes its objects.</summary>
        public static void Register(string path, Action build)
        {
            builders[path] = build;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        /// <summary>Takes a path or a bare scene name.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            string path = builders.Keys.FirstOrDefault(p => p == sceneName || Path.GetFileNameWithoutExtension(p) == sceneName);
            if (path == null) throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded: it is not registered");
            AsyncOperation op = new AsyncOperation { path = path };
            loads.Add(op);
            return op;
        }

        /// <summary>Each frame a load reads its scene (progress 0.9, where a held load stops); the
        /// first allowed one then replaces every root object not kept by DontDestroyOnLoad.</summary>
        internal static void ActivateAllowed()
        {
            foreach (AsyncOperation op in loads) op.progress = Math.Max(op.progress, 0.9f);
            AsyncOperation next = loads.FirstOrDefault(op => op.allowSceneActivation);
            if (next == null) return;
            loads.Remove(next);
            foreach (GameObject root in Engine.Roots())
                if (!root.kept) root.DestroyNow();
            active = new Scene { name = Path.GetFileNameWithoutExtension(next.path) };
            builders[next.path]();
            next.progress = 1f;
            next.isDone = true;
        }

        internal static void Reset()
        {
            loads.Clear();
            active = new Scene();
        }
    }
}
