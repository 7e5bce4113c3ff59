/*
 * On every enable, re-localizes the player bag when a DataManager exists and the network manager
 * when one is present.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

    public GUISkin menuSkin;
    public string version;
    public string buildTime;

    private void OnEnable()
    {
        OnLocalize();
    }

    void OnLocalize()
    {
        if (DataManager.GetInstance())
        {
            PlayerCharacters.Instance.PlayerBag.OnLocalize();
        }

        if (NetworkManager.Instance != null)
            NetworkManager.Instance.OnLocalize();
    }
}
