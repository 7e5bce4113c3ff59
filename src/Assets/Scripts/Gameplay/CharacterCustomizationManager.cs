/*
 * Loads character part prefabs from the Resources folders Mounts, Knights, Weapons and Accessory,
 * and steps through name lists set in the Inspector to find the next or previous part name.
 * Callers reach it through GetInstance, which finds the scene instance once and caches it until
 * that instance is disabled. The async getters run a coroutine on this component and hand the
 * loaded GameObject to a callback; the plain getters load synchronously.
 */
using UnityEngine;
using System.Collections;

public class CharacterCustomizationManager : MonoBehaviour 
{
	/// <summary>
	/// Order matters: the Find methods treat each array as a ring, so the neighbours of a name are
	/// its array neighbours.
	/// </summary>
	public string[] mounts;
	public string[] knights;
	public string[] weapons;
	public string[] accessories;

	/// <summary>
	/// Cleared in OnDisable, so the next GetInstance searches the scene again.
	/// </summary>
	static CharacterCustomizationManager instance=null;

	public static CharacterCustomizationManager GetInstance()
	{
		if(instance==null)
		{
			instance=FindObjectOfType(typeof(CharacterCustomizationManager)) as CharacterCustomizationManager;
			if(instance==null)
			{
				GameDebug.Log("Can not find CharacterCustomizationManager instance");
			}
		}
		return instance;
	}

	void OnDisable()
	{
		instance=null;
	}

	public void GetMountPrefabAsync(string name,System.Action<GameObject> callback)
	{
		string path=string.Format("Mounts/{0}",name);
		StartCoroutine(LoadPrefab(path,callback));
	}

	public void GetKnightPrefabAsync(string name,System.Action<GameObject> callback)
	{
		string path=string.Format("Knights/{0}",name);
		StartCoroutine(LoadPrefab(path,callback));
	}

	public void GetWeaponPrefabAsync(string name,System.Action<GameObject> callback)
	{
		string path=string.Format("Weapons/{0}",name);
		StartCoroutine(LoadPrefab(path,callback));
	}

	public void GetAccessoryPrefabAsync(string name,System.Action<GameObject> callback)
	{
		string path=string.Format("Accessory/{0}",name);
		StartCoroutine(LoadPrefab(path,callback));
	}
	
	public GameObject GetMountPrefab(string name)
	{
		string path=string.Format("Mounts/{0}",name);
		// Resources.Load gives null for a missing path, and the cast passes that null through; an
		// asset of another type makes the cast throw.
		Object originalObj=Resources.Load(path);
		return (GameObject)originalObj;
	}

	public GameObject GetKnightPrefab(string name)
	{
		string path=string.Format("Knights/{0}",name);
		Object originalObj=Resources.Load(path);
		return (GameObject)originalObj;
	}

	public GameObject GetWeaponPrefab(string name)
	{
		string path=string.Format("Weapons/{0}",name);
		Object originalObj=Resources.Load(path);
		return (GameObject)originalObj;
	}

	public GameObject GetAccessoryPrefab(string name)
	{
		string path=string.Format("Accessory/{0}",name);
		Object originalObj=Resources.Load(path);
		return (GameObject)originalObj;
	}

	public string FindKnightPrefabName(string name,int step)
	{
		return FindPrefabName(knights,name,step);
	}

	public string FindWeaponPrefabName(string name,int step)
	{
		return FindPrefabName(weapons,name,step);
	}

	public string FindMountPrefabName(string name,int step)
	{
		return FindPrefabName(mounts,name,step);
	}

	public string FindAccessoryPrefabName(string name,int step)
	{
		return FindPrefabName(accessories,name,step);
	}

	/// <summary>
	/// Wraps in both directions. With three names, the first name and step -1 give index -1, and
	/// (-1%3+3)%3 = 2 picks the last name. An unknown name logs an error and returns null.
	/// </summary>
	private string FindPrefabName(string[] prefabNames,string targetName,int step)
	{
		int index=System.Array.IndexOf(prefabNames,targetName);
		if(index==-1)
		{
			GameDebug.LogError("Invalid prefab name "+targetName);
			return null;
		}
		index+=step;
		int totalCount=prefabNames.Length;
		index=(index%totalCount+totalCount)%totalCount;
		return prefabNames[index];
	}

	/// <summary>
	/// The callback gets null when nothing at the path loads as a GameObject. The coroutine runs on
	/// this component, so if its GameObject is deactivated before the load ends, the callback never
	/// runs.
	/// </summary>
	IEnumerator LoadPrefab(string name,System.Action<GameObject> callback)
	{	
		ResourceRequest request=Resources.LoadAsync(name,typeof(GameObject));
		
		yield return request;

		GameObject prefab=request.asset as GameObject;
		callback.Invoke(prefab);
	}
}
