// Stand-in for Unity's platform services: Application (an Android device), Screen, SleepTimeout,
// SystemInfo, PlayerPrefs (kept in a file in the run directory), Resources (TextAssets are the real
// files under Resources/, everything else a blank placeholder named after its path), and the yield
// instructions that coroutines wait on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.Internal;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        /// <summary>
        /// Always Android here, where Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string persistentDataPath { get { return Loop.RunFolder("persistent"); } }
        public static string streamingAssetsPath { get { return Loop.RunFolder("streamingAssets"); } }
        public static string dataPath { get { return Loop.RunFolder("data"); } }
        public static void Quit() { Loop.Quit(); }
        /// <summary>There are no scene files: the load has nothing to do and is done at once.</summary>
        public static AsyncOperation LoadLevelAsync(string name) { Debug.Log("LoadLevelAsync " + name); return new AsyncOperation { done = true }; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// A fixed 720 by 1280 that the code may assign, where Unity's width and height are
        /// read-only and report the real screen.
        /// </summary>
        public static int width = 720, height = 1280;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Loop.RunFolder(""), "device_id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file);
            }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> prefs;
        static string File_ { get { return Path.Combine(Loop.RunFolder(""), "playerprefs.json"); } }
        static Dictionary<string, JsonElement> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(File_) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(File_)) : new Dictionary<string, JsonElement>();
                return prefs;
            }
        }
        static void Set(string key, object value)
        {
            Prefs[key] = JsonSerializer.SerializeToElement(value);
            // Each Set rewrites the whole file at once, where Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            File.WriteAllText(File_, JsonSerializer.Serialize(Prefs));
        }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Prefs.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            return Prefs.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
        public static void SetString(string key, string value) { Set(key, value); }
        internal static void Reload() { prefs = null; }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (loaded.TryGetValue(key, out Object found)) return found;
            string last = path.Substring(path.LastIndexOf('/') + 1);
            Object asset;
            // Unity's Load answers null when no asset is at the path; here only a TextAsset with
            // no file does, and any other type gets a new blank object.
            if (type == typeof(TextAsset))
            {
                string file = Loop.ResourceFile(path);
                if (file == null) return null;
                asset = new TextAsset { name = last, text = File.ReadAllText(file) };
            }
            else if (type == typeof(GameObject))
                asset = new GameObject(last, true, null) { asset = true };
            else
                asset = (Object)Activator.CreateInstance(type);
            asset.name = last;
            loaded[key] = asset;
            return asset;
        }
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool done;
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : 0f; } }
        public bool allowSceneActivation { get; set; } = true;
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The game names the namespace; there are no scene files to manage.</summary>
    public static class SceneManager { }
}
