/*
 * Combines named time-scale requests into Time.timeScale. Each name maps to a factor, and the
 * global scale is the product of all factors, recomputed on every set or removal. The single
 * instance is found lazily by a scene search and forgotten when it is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeController : MonoBehaviour {
	
	private float timeScale;
	
    public bool enableDebug = false;

    private Dictionary<string, float> timeScaleDictionary = new Dictionary<string, float>();
    private static TimeController instance;
	
	public static TimeController GetInstance()
    {
        if(!instance)
        {
            instance = FindObjectOfType(typeof(TimeController)) as TimeController;

            if (!instance)
            {
                GameDebug.Log("Can not find TimeController instance");
			}
		}
		
		return instance;
	}

    void OnDisable( )
    {
        instance = null;
    }
	
	/// <summary>
	/// Requests are ignored while the in-game pause menu or pause countdown is showing; setting an
	/// existing name replaces its factor rather than stacking it.
	/// </summary>
	public void SetTimeScale(string name, float scaleFactor){
		
		GameObject ingameMenu = MenuController.GetInstance().GetMenu("InGameMenu");
		InGameMenu menu = ingameMenu.GetComponent<InGameMenu>();
		if( menu.PauseMenu.activeSelf || menu.pauseCountDown.gameObject.activeSelf){
			return;
		}
		
		if(!timeScaleDictionary.ContainsKey(name))
		{
			timeScaleDictionary.Add(name, scaleFactor);
		}
		else
		{
			timeScaleDictionary[name] = scaleFactor;
		}
		UpdateTimeScale();
	}
	
	public void RemoveTimeScale(string name){
		
		// Removing an unknown name only logs a warning and leaves the scale unchanged.
		if(!timeScaleDictionary.ContainsKey(name))
		{
			GameDebug.LogWarning("Unknown time scale name: " + name, gameObject);
			return;
		}
			
		timeScaleDictionary.Remove(name);
		UpdateTimeScale();
	}
	
    void UpdateTimeScale()
    {
        // The scale is the product of all factors, or 1 when none remain; e.g. factors 0.5 and 0.2
        // give 0.1, and removing the 0.5 leaves 0.2.
        timeScale = 1;

        foreach (KeyValuePair<string,float> pair in timeScaleDictionary)
        {
			timeScale *= pair.Value;
        }

        Time.timeScale = timeScale;

        if (enableDebug)
        {
            GameDebug.Log("TimeScale changed: " + timeScale, gameObject);
        }
    }	
}
