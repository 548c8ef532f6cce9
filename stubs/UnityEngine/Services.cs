// Stand-in for the Unity engine's services: PlayerPrefs (a real store in one file whose path the
// host sets), JsonUtility (public fields, over System.Text.Json; like Unity's, it stores no
// Dictionary), Resources (what the host registered), scene loading, Application (OpenURL and Quit
// tell the host), Debug, and Social with its default platform, where nobody is signed in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>The file that holds the store; set by the host before the first use.</summary>
        public static string path;
        static Dictionary<string, object> store;

        static Dictionary<string, object> Values
        {
            get
            {
                if (store != null) return store;
                store = new Dictionary<string, object>();
                // In this stub the store is read from the file only once, on first use, and every
                // number comes back as an int. Unity's PlayerPrefs also keeps floats.
                if (path != null && File.Exists(path))
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
                        store[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void Save()
        {
            if (path != null) File.WriteAllText(path, JsonSerializer.Serialize(Values));
        }
    }

    public static class JsonUtility
    {
        static JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        foreach (var p in info.Properties.Where(p => p.AttributeProvider is PropertyInfo).ToList())
                            info.Properties.Remove(p);
                    }
                }
            }
        };

        public static T FromJson<T>(string json) { return string.IsNullOrEmpty(json) ? default(T) : JsonSerializer.Deserialize<T>(json, options); }
        public static string ToJson(object obj) { return obj is System.Collections.IDictionary ? "{}" : JsonSerializer.Serialize(obj, obj.GetType(), options); }
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The host registers what the game loads by path.</summary>
        public static void Register(string path, Object asset) { assets[path] = asset; }
        /// <summary>
        /// Only assets the host has registered are found here. Unity's Resources.Load reads assets
        /// from Resources folders in the build.
        /// </summary>
        public static Object Load(string path) { return assets.TryGetValue(path, out var asset) ? asset : null; }
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        internal string scene;
    }

    public enum RuntimePlatform { Android }

    public static class Application
    {
        public static int targetFrameRate;
        /// <summary>
        /// In this stub the platform is fixed at Android. Unity reports the platform the app is
        /// running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static void OpenURL(string url) { Engine.Print("[app] open " + url); }

        public static void Quit()
        {
            Engine.Print("[app] quit");
            // Quit only prints and sets the host's flag in this stub, where Unity's
            // Application.Quit shuts the player down.
            Engine.quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("[log] " + message); }
        public static void LogWarning(object message) { Engine.Print("[warning] " + message); }
    }

    public static class Social
    {
        public static ISocialPlatform Active = new Nobody();
        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

        class Nobody : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public bool authenticated { get { return false; } }
            public string id { get { return "0"; } }
            public void Authenticate(Action<bool> callback) { callback(false); }
            public void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal bool valid;
        public bool IsValid() { return valid; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string name) { Engine.loadNext = name; }

        /// <summary>The scene is built once allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string name)
        {
            return Engine.loading = new AsyncOperation { scene = name };
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene { valid = name == Engine.activeScene || name == Engine.loading?.scene };
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
