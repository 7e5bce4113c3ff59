// Stand-in for the device and platform parts of Unity (SystemInfo, Handheld, Ping, WWW, AssetBundle, AndroidJava*):
// a player that is not on Android, with no network beyond this machine.
using System;
using System.IO;
using System.Net;

namespace UnityEngine
{
    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }

    public static partial class SystemInfo
    {
        public static string deviceModel { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }

        // A fixed id of this machine and user, as Unity derives one from the hardware.
        public static string deviceUniqueIdentifier
        {
            get
            {
                using (var sha = System.Security.Cryptography.SHA1.Create())
                {
                    byte[] hash = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
                }
            }
        }
    }

    public static partial class Handheld
    {
        // No screen to play on: the movie is over at once.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return true; }
    }

    // Only this machine answers: a ping to a loopback address is done at once, any other never comes back.
    public sealed partial class Ping
    {
        public bool isDone { get; private set; }
        public int time { get; private set; }

        public Ping(string address)
        {
            IPAddress parsed;
            isDone = address == "localhost" || (IPAddress.TryParse(address, out parsed) && IPAddress.IsLoopback(parsed));
            time = isDone ? 0 : -1;
        }
    }

    // Reads a local file (a path or file:// URL) at once; any other URL answers an error, as with no network.
    public partial class WWW : YieldInstruction
    {
        public string url { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (url.Contains("://") && !url.StartsWith("file://")) error = "Cannot connect to destination host";
            else if (!File.Exists(path)) error = "Couldn't open file " + path;
            else bytes = File.ReadAllBytes(path);
        }

        // The image is not decoded: a blank texture named after the file, new at each call as in Unity.
        public Texture2D texture { get { return bytes == null ? null : new Texture2D { name = Path.GetFileName(url) }; } }

        // The file's content can't be read as a Unity bundle: a bundle with no assets.
        public AssetBundle assetBundle { get { return error == null ? new AssetBundle { name = Path.GetFileName(url) } : null; } }
    }

    public partial class AssetBundle : Object
    {
        public Object[] LoadAllAssets() { return new Object[0]; }
        public AssetBundleRequest LoadAllAssetsAsync<T>() { return new AssetBundleRequest { allAssets = new Object[0] }; }
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public partial class AssetBundleRequest : AsyncOperation
    {
        public Object[] allAssets { get; internal set; }
    }

    public static partial class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
    }

    public delegate void AndroidJavaRunnable();

    // No Java side here: calls do nothing and answer default values; an object asked for answers the same way.
    public partial class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Answer<T>(); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(); }
        public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(); }

        static T Answer<T>()
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default(T);
        }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
