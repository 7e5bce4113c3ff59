// Engine stand-in: the hidden object, kept across scene loads, that runs the physics step and finishes the asynchronous scene loads and sends the animation events over the frames.
namespace UnityEngine
{
    internal class StandInRunner : MonoBehaviour
    {
        static StandInRunner instance;

        // Made again after Loop.Reset destroyed it.
        internal static void Ensure()
        {
            if (instance != null) return;
            GameObject go = new GameObject("StandInRunner");
            go.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(go);
            instance = go.AddComponent<StandInRunner>();
        }

        void FixedUpdate() { Physics.Step(); }

        void Update() { SceneManagement.SceneManager.FinishLoads(); Animator.SendEvents(); }
    }
}
