/*
 * Turns this object's AudioSource on or off in response to BGM_CHANGE events. On Start it raises
 * that event itself with the saved background-music setting, so playback matches the preference
 * when the scene loads.
 */
using UnityEngine;

public class MainMenuBGMControler : MonoBehaviour {

    private AudioSource sfx = null;

    void Awake()
    {
        // The handler is registered in Awake so it already exists when Start fires the event, and
        // it is removed in OnDestroy.
        EventManager.RegisterHandler("BGM_CHANGE", OnBGMChange);
        sfx = gameObject.GetComponent<AudioSource>();
    }
        
    // Use this for initialization
	void Start () {

        EventManager.InvokeEventDelegate("BGM_CHANGE", DataManager.GetInstance().playerSetting.Bgm);        
    }

    void OnDestroy()
    {
        EventManager.RemoveHandler("BGM_CHANGE", OnBGMChange);
    }

    void OnBGMChange(object obj)
    {
        // The payload must be a bool, or the cast throws.
        bool enabled = (bool)obj;
        DebugHelper.LogSetting("OnBGMChange : " + enabled);

        if (sfx != null)
        {
            sfx.enabled = enabled;

            // Playback starts only when nothing is playing, so repeated true events do not restart
            // the track.
            if (enabled && !sfx.isPlaying)
            {
                GetComponent<AudioSource>().Play();
            }

            if (!enabled && sfx.isPlaying)
            {
                sfx.Stop();
            }
        }
        else
        {
            GameDebug.LogWarning("audioSouce == null");
        }
    }
}
