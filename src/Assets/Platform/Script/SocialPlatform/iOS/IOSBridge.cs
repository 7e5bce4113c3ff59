/*
 * Keeps one scene object alive across scene loads. Its component passes login results from the
 * native side, either the failure message or the success JSON, unchanged to the IosClient in
 * owner. owner must be set before a result arrives, and disabling the object clears Instance so
 * CreateInstance can build another.
 */
using UnityEngine;

namespace SocialPlatform
{
    /// <summary>
    /// baseplatform和box.cpp的消息交互
    /// </summary>
    class IOSBridge : MonoBehaviour
    {
        internal IosClient owner;

        #region singleton

        static internal IOSBridge Instance;

        public static void CreateInstance()
        {
            if (Instance != null)
                return;

            if (Application.isPlaying)
            {
                // Add an invisible game object to the scene
                var obj = new GameObject("IOSBridge");
                DontDestroyOnLoad(obj);
                Instance = obj.AddComponent<IOSBridge>();
            }
        }

        void OnDisable()
        {
            IOSBridge.Instance = null;
        }

        #endregion

        public void OnLoginFailed(string errorMsg)
        {
            owner.OnLoginFailed (errorMsg);
        }

        public void OnLoginSuccess(string json)
        {
            owner.OnLoginSuccess (json);
        }
        
    }
}
