/*
 * Spawns particle effects from a pool, but only when the current quality from QualityManager
 * reaches the level a named profile sets for that prefab. Awake empties and re-inits the pool and
 * indexes profiles by name. CreateFx checks the level; GetObject then registers unseen prefabs,
 * takes an instance, copies the prefab's local transform and starts its particle system. PlayFx
 * applies the same check to an existing object, and FreeObject stops it, clears it and returns it
 * to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Particle manager. Creates and manages particles for a game. 
/// Handles quality-based LOD and pooling.
/// </summary>
public class ParticleManager: MonoBehaviour {
	#region Variables -----------------------------
	/// <summary>
	/// lifeTime and maxCount are handed to the pool only when a prefab is first registered, so
	/// later changes do not affect prefabs already seen.
	/// </summary>
	public float lifeTime = 10f;
	public int maxCount = 20;
	public GenericObjectPool pool;

	public Profile[] profiles;
	/// <summary>
	/// Applies when the profile is null, which includes an unknown profile name.
	/// </summary>
	public QualityLevel globalQualityLevel;
	Dictionary<string, Profile> profileDictionary;


	// Singleton instance.
	static ParticleManager instance;
	#endregion

	#region Static ------------------------------------
	/// <summary>
	/// Obtain the singleton instance of ParticleManager
	/// </summary>
	/// <returns>The instance.</returns>
	public static ParticleManager GetInstance() {
		// Searches the scene once and caches the result. When none exists it logs and returns
		// null, and the search repeats on the next call.
		if (!instance) {
			instance = FindObjectOfType(typeof(ParticleManager)) as ParticleManager;
			
			if(!instance) {
				GameDebug.Log("Can not find ParticleManager instance");
			}
		}
		return instance;
	}

	void OnDisable() {
		instance = null;
	}
	#endregion

	#region Methods -----------------------------------
	void Awake() {
		InitPool();
		profileDictionary = new Dictionary<string, Profile>();
		for (int i = 0; i < profiles.Length; i++) {
			var p = profiles[i];
			p.Init();
			// Dictionary.Add throws on a repeated profile name, which stops Awake there.
			profileDictionary.Add(p.name, p);
		}
	}

	public Profile GetProfile(string name) {
		if (profileDictionary.ContainsKey(name)) {
			return profileDictionary[name];
		}
		return null;
	}

	public bool CheckProfile(GameObject prefab, Profile profile) {
		if (profile == null) {
			return QualityManager.CurrentQuality >= globalQualityLevel;
		} else {
			// A per-prefab entry, matched by object name, overrides the profile default.
			if(profile.configDictionary.ContainsKey(prefab.name)) {
				var level = profile.configDictionary[prefab.name];
				return QualityManager.CurrentQuality >= level;
			} else {
				return QualityManager.CurrentQuality >= profile.defaultQuality;
			}
		}
	}

	public GameObject CreateFx(GameObject prefab, Profile profile) {
		if (prefab == null) {
			return null;
		}
		if (!CheckProfile(prefab, profile)) {
			// null is returned both for a missing prefab and for a quality below the required
			// level.
			return null;
		}
		var fx = GetObject(prefab);
		return fx;
	}

	public GameObject CreateFx(GameObject prefab, string profileName) {
		var profile = GetProfile(profileName);
		return CreateFx(prefab, profile);
	}

	public void PlayFx(GameObject fx, Profile profile) {
		if (fx == null) {
			return;
		}
		if (!CheckProfile(fx, profile)) {
			return;
		}
		GameHelper.PlayFx (fx);
	}

	public void PlayFx(GameObject fx, string profileName) {
		var profile = GetProfile(profileName);
		PlayFx(fx, profile);
	}
	#endregion

	#region Pooling -------------------------------------
	public void InitPool() {
		pool.CleanUp();
		pool.Init();
	}

	public GameObject GetObject(GameObject prefab) {
		if (!pool.IsDynamicPrefab(prefab)) {
			// if prefab does not exit in pool, register it first
			pool.RegisterDynamicPrefab(prefab, lifeTime, maxCount);
		}
		var newFx = pool.GetObject(prefab);
		if (newFx == null) {
			// reach max count, can not add new object
			return null;
		}
		// initialize local position
		newFx.transform.localPosition = prefab.transform.localPosition;
		newFx.transform.localRotation = prefab.transform.localRotation;
		newFx.transform.localScale = prefab.transform.localScale;
		// play
		if (newFx.GetComponent<ParticleSystem>() != null) {
			newFx.GetComponent<ParticleSystem>().Play();
		} else {
			GameDebug.LogWarning("Invalid fx " + newFx.name, newFx);
		}
		
		return newFx;
	}

	public void FreeObject(GameObject fx) {
		// stop and clear
		if (fx.GetComponent<ParticleSystem>() != null) {
			// Stop followed by Clear removes live particles, so a reused object starts empty.
			fx.GetComponent<ParticleSystem>().Stop();
			fx.GetComponent<ParticleSystem>().Clear();
		} else {
			GameDebug.LogWarning("Invalid fx " + fx.name, fx);
		}
		// free to pool
		pool.FreeObject(fx);
	}
	#endregion

	#region Data ------------------------------------------
	[Serializable]
	public class Profile {
		public string name;
		public QualityLevel defaultQuality;
		public QualityConfig[] configs;
		internal Dictionary<string, QualityLevel> configDictionary;

		public void Init() {
			configDictionary = new Dictionary<string, QualityLevel>();
			for (int i = 0; i < configs.Length; i++) {
				var config = configs[i];
				configDictionary.Add(config.name, config.minQuality);
			}
		}
	}

	[Serializable]
	public class QualityConfig {
		public string name;
		public QualityLevel minQuality;
	}
	#endregion
}
