/*
 * Keeps one scene object alive across scene loads. Its component hands every message string from
 * the native side to the AndroidClient in owner. AndroidClient creates it and sets owner in its
 * constructor, and disabling it clears Instance so a later CreateInstance builds a new one.
 */
using UnityEngine;

namespace SocialPlatform
{
    /// <summary>
    /// BaseApi调用的消息回调，作为一个桥梁，向BaseApi传递消息回调
    /// </summary>
    public class AndroidBridge : MonoBehaviour
    {
        internal AndroidClient owner;

        static internal AndroidBridge Instance;

        public static void CreateInstance()
        {
            if (Instance != null)
                return;

            if (Application.isPlaying)
            {
                // Add an invisible game object to the scene
                GameObject obj = new GameObject("AndroidBridge");
                DontDestroyOnLoad(obj);
                Instance = obj.AddComponent<AndroidBridge>();
            }
        }

        void OnDisable()
        {
            AndroidBridge.Instance = null;
        }

        public void NotifyCallback(string jsonString)
        {
            owner.NotifyCallback(jsonString);
        }

    }
}
