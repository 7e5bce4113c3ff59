/*
 * Spawns one instance of each UI prefab on Awake, named after its prefab.
 */
using UnityEngine;

public class UILoader : MonoBehaviour 
{
	public GameObject[] uiPrefabs;

	void Awake() 
	{
		foreach(GameObject prefab in uiPrefabs) 
		{
			GameObject go = (GameObject)Instantiate(prefab);
			go.name = prefab.name;
		}
	}
}
