/*
 * Plays named sound effects and background music from AudioSources grouped under this object's
 * children. At Awake the inspector list becomes a name-to-sources map of idle sources; playing a
 * pooled sound moves one source into a busy map, and Update or StopAudio moves it back. Music
 * changes and ducking run as coroutines that ramp volume over real time. A per-frame flag, set
 * again in LateUpdate, allows at most one hurt or continuous-pitch sound per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// One named group of sources, as built by GetAudios from a child object and everything beneath
	/// it.
	/// </summary>
	[System.Serializable]
	public class AudioUnit
	{
		public string audioRootName;

		public GameObject rootNode;

		public List<AudioSource> audios;

		public AudioUnit()
		{
		}
	}

	/// <summary>
	/// Taunt throttle: count, lastPlayTime and coolDownTime let PlayTauntAudio skip taunts that
	/// come too close together.
	/// </summary>
	[System.Serializable]
	public class TauntCoolDown
	{
		public float coolDownTime;

		public float lastPlayTime;

		public int count;

		public string currentTauntAudio;

		public TauntCoolDown()
		{
		}
	}

	/// <summary>
	/// State of the continuous-pitch sound: LoopState while repeats keep it looping, FadeOutState
	/// while FadeOutStateAction fades it, None otherwise.
	/// </summary>
	public enum AudioPlayState
	{
		None,
		LoopState,
		FadeOutState
	}

	public GameObject testOwner;

	public CharacterCustomizationManager customManager;

	public float bgmFadeDuration = 3f;

	public AudioSource music;

	public GameObject defaultBgmAudio;

	[SerializeField]
	public List<AudioManager.AudioUnit> audioList;

	public bool enableDebug;

	/// <summary>
	/// Idle sources per sound name; PlayAudio takes from the front of each list.
	/// </summary>
	private Dictionary<string, List<AudioSource>> validAudioMap;

	/// <summary>
	/// Sources lent out by PlayAudio, per name, until Update sees them finish or StopAudio takes
	/// them back.
	/// </summary>
	private Dictionary<string, List<AudioSource>> invalidAudioMap;

	/// <summary>
	/// Remembers the source each owner started, so StopAudio can stop that owner's copy rather than
	/// the oldest busy one.
	/// </summary>
	private Dictionary<object, AudioSource> ownerList;

	[Range(0f, 1f)]
	public float sfxVolume = 1f;

	public float pitchStep;

	public float pitchCountMax;

	public float hurtAudioDuration;

	public float minInternalDuration;

	public AudioManager.AudioPlayState audioPlayState;

	/// <summary>
	/// The source PlayContinusPitchAudio last played, which FadeOutStateAction fades and resets.
	/// </summary>
	private AudioSource continousAudioRef;

	public float hurtFadeDuration = 0.25f;

	public float normalAudioOutDuration = 0.5f;

	public float bgmFadeOutDuration;

	public float bgmFadeInDuration;

	public float minVolume;

	/// <summary>
	/// Incoming music source while a cross-fade runs; GetBGMAudio and PlayMainBGM prefer it over
	/// the BGM map entry.
	/// </summary>
	private AudioSource mainBgmRef;

	private float pitchCount;

	/// <summary>
	/// Cleared when a hurt or continuous sound plays and set again in LateUpdate, so further such
	/// calls in the same frame are dropped.
	/// </summary>
	private bool hurtAduioFlag = true;

	private float lastPlayTime;

	private float testStart;

	private static AudioManager instance;

	public bool enableBGM;

	public AudioManager.TauntCoolDown tauntCoolDown;

	/// <summary>
	/// Lets OnChangeBGM fade in the default music only the first time it is asked to.
	/// </summary>
	private bool needFadeIn = true;

	/// <summary>
	/// Global switch read only by the static PlayAudio(GameObject).
	/// </summary>
	public static bool isPlayAudio = true;

	public AudioManager()
	{
	}

	/// <summary>
	/// Lazily finds the scene's AudioManager; OnDisable clears the cache so the next call searches
	/// again.
	/// </summary>
	public static AudioManager GetInstance()
	{
		if (!instance)
		{
			instance = UnityEngine.Object.FindObjectOfType<AudioManager>();
			if (instance == null)
			{
				GameDebug.Log("Can't find audio manager");
			}
		}
		return instance;
	}

	private void Awake()
	{
		this.enableBGM = true;
		this.validAudioMap = new Dictionary<string, List<AudioSource>>();
		this.invalidAudioMap = new Dictionary<string, List<AudioSource>>();
		this.ownerList = new Dictionary<object, AudioSource>();
		// When two units share a name, the first one in audioList wins.
		foreach (AudioManager.AudioUnit audioUnit in this.audioList)
		{
			if (this.validAudioMap.ContainsKey(audioUnit.audioRootName))
			{
				continue;
			}
			this.validAudioMap.Add(audioUnit.audioRootName, audioUnit.audios);
		}
		DataManager dataManager = DataManager.GetInstance();
		if (dataManager != null)
		{
			// Music off mutes only the first BGM source and records it in enableBGM.
			if (!dataManager.playerSetting.Bgm && this.validAudioMap.ContainsKey("BGM"))
			{
				this.enableBGM = false;
				this.validAudioMap["BGM"][0].volume = 0f;
			}
			if (!dataManager.playerSetting.Sound)
			{
				foreach (KeyValuePair<string, List<AudioSource>> keyValuePair in this.validAudioMap)
				{
					foreach (AudioSource audioSource in keyValuePair.Value)
					{
						audioSource.volume = 0f;
					}
				}
				// Sound off silences the AudioListener as well as each source, and a zero
				// sfxVolume keeps later plays and fades silent.
				AudioListener.volume = 0f;
				this.sfxVolume = 0f;
			}
			else
			{
				AudioListener.volume = 1f;
				this.sfxVolume = 1f;
			}
		}
		if (this.validAudioMap.ContainsKey("BGM"))
		{
			this.defaultBgmAudio = this.validAudioMap["BGM"][0].gameObject;
			// Music keeps playing while the AudioListener is paused.
			this.validAudioMap["BGM"][0].ignoreListenerPause = true;
		}
	}

	/// <summary>
	/// Mutes children named BGM, but only while the level type is LevelIn.
	/// </summary>
	private void CloseBGMAudio()
	{
		List<GameObject> gameObjects = new List<GameObject>();
		for (int i = 0; i < base.transform.childCount; i++)
		{
			if (base.transform.GetChild(i).gameObject.name == "BGM")
			{
				gameObjects.Add(base.transform.GetChild(i).gameObject);
			}
		}
		if (LocalMode.Instance.Level == LevelType.LevelIn)
		{
			for (int j = 0; j < gameObjects.Count; j++)
			{
				gameObjects[j].transform.GetComponent<AudioSource>().mute = true;
			}
		}
	}

	private void Start()
	{
		// Both timers start now, so the first continuous or taunt call measures its gap from scene
		// start.
		this.lastPlayTime = Time.realtimeSinceStartup;
		this.tauntCoolDown.lastPlayTime = Time.realtimeSinceStartup;
	}

	private void OnDisable()
	{
		AudioManager.instance = null;
	}

	private void Update()
	{
		// Returns finished busy sources to the idle pool. Lists holding exactly one source are
		// skipped, so a lone lent source comes back only through StopAudio.
		foreach (KeyValuePair<string, List<AudioSource>> keyValuePair in this.invalidAudioMap)
		{
			if (keyValuePair.Value.Count == 1)
			{
				continue;
			}
			// Collected first and removed afterwards, because the busy list is being enumerated.
			List<AudioSource> audioSources = new List<AudioSource>();
			foreach (AudioSource value in keyValuePair.Value)
			{
				if (value.isPlaying)
				{
					continue;
				}
				this.validAudioMap[keyValuePair.Key].Add(value);
				audioSources.Add(value);
			}
			if (audioSources.Count <= 0)
			{
				continue;
			}
			foreach (AudioSource audioSource in audioSources)
			{
				this.invalidAudioMap[keyValuePair.Key].Remove(audioSource);
			}
		}
		// Ends the looping hurt sound once hurtAudioDuration passes without a new
		// PlayContinusPitchAudio call.
		if (this.audioPlayState == AudioManager.AudioPlayState.LoopState && Time.realtimeSinceStartup - this.lastPlayTime > this.hurtAudioDuration)
		{
			this.FadeOutStateAction();
		}
	}

	private void LateUpdate()
	{
		this.hurtAduioFlag = true;
	}

	/// <summary>
	/// Plays the AudioSource on a given object only if the object is active in the hierarchy,
	/// isPlayAudio is on, and it has a source.
	/// </summary>
	public static void PlayAudio(GameObject sfx)
	{
		if (!sfx.activeInHierarchy || !AudioManager.isPlayAudio || sfx.GetComponent<AudioSource>() == null)
		{
			return;
		}
		sfx.GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// An empty name returns to the default music; any other name is loaded from Resources onto a
	/// new BGM child and cross-faded in.
	/// </summary>
	public void OnChangeBGM(string bgmName)
	{
		if (string.IsNullOrEmpty(bgmName))
		{
			string name = this.validAudioMap["BGM"][0].clip.name;
			// If the default clip is already current, no cross-fade happens; it is only faded in
			// once, guarded by needFadeIn.
			if (name == this.defaultBgmAudio.GetComponent<AudioSource>().clip.name)
			{
				this.validAudioMap["BGM"][0] = this.defaultBgmAudio.GetComponent<AudioSource>();
				if (this.needFadeIn)
				{
					this.needFadeIn = false;
					base.StartCoroutine(this.XIn(this.bgmFadeDuration, this.validAudioMap["BGM"][0], null));
				}
			}
			else
			{
				this.mainBgmRef = this.defaultBgmAudio.GetComponent<AudioSource>();
				// When the fade ends, the new source takes the BGM slot, and the one it replaces
				// is destroyed unless it is the default object.
				base.StartCoroutine(this.XFade(this.bgmFadeDuration, this.validAudioMap["BGM"][0], this.defaultBgmAudio.GetComponent<AudioSource>(), delegate
				{
					AudioSource audioSource = this.validAudioMap["BGM"][0];
					this.validAudioMap["BGM"][0] = this.defaultBgmAudio.GetComponent<AudioSource>();
					if (audioSource.gameObject != this.defaultBgmAudio)
					{
						UnityEngine.Object.Destroy(audioSource.gameObject);
					}
					this.mainBgmRef = null;
				}));
			}
		}
		else
		{
			AudioClip audioClip = Resources.Load<AudioClip>(bgmName);
			GameObject gameObject = new GameObject("BGM");
			this.music = gameObject.AddComponent<AudioSource>();
			gameObject.GetComponent<AudioSource>().clip = audioClip;
			gameObject.GetComponent<AudioSource>().loop = true;
			// Starts silent, so XFade can raise it toward sfxVolume.
			gameObject.GetComponent<AudioSource>().volume = 0f;
			gameObject.GetComponent<AudioSource>().playOnAwake = false;
			gameObject.transform.parent = base.transform;
			this.mainBgmRef = gameObject.GetComponent<AudioSource>();
			base.StartCoroutine(this.XFade(this.bgmFadeDuration, this.validAudioMap["BGM"][0], gameObject.GetComponent<AudioSource>(), delegate
			{
				AudioSource audioSource = this.validAudioMap["BGM"][0];
				this.validAudioMap["BGM"][0] = gameObject.GetComponent<AudioSource>();
				if (audioSource.gameObject != this.defaultBgmAudio)
				{
					UnityEngine.Object.Destroy(audioSource.gameObject);
				}
				this.mainBgmRef = null;
			}));
		}
	}

	/// <summary>
	/// Rebuilds audioList from direct children: each child's name becomes a sound name holding
	/// every AudioSource beneath it.
	/// </summary>
	public void GetAudios()
	{
		this.audioList.Clear();
		foreach (Transform transforms in base.transform)
		{
			AudioManager.AudioUnit audioUnit = new AudioManager.AudioUnit()
			{
				audioRootName = transforms.name,
				rootNode = transforms.gameObject
			};
			List<AudioSource> audioSources = new List<AudioSource>();
			AudioSource[] componentsInChildren = transforms.GetComponentsInChildren<AudioSource>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				AudioSource audioSource = componentsInChildren[i];
				audioSources.Add(audioSource);
			}
			audioUnit.audios = audioSources;
			this.audioList.Add(audioUnit);
		}
	}

	public void GetWeaponAudio(Transform node)
	{
	}

	/// <summary>
	/// Reports playback only for names with exactly one idle source; names with several sources, or
	/// none, give false.
	/// </summary>
	public bool CheckAudioIsplaying(string audioResName)
	{
		if (!this.validAudioMap.ContainsKey(audioResName))
		{
			return false;
		}
		if (this.validAudioMap[audioResName].Count < 1)
		{
			return false;
		}
		if (this.validAudioMap[audioResName].Count == 1)
		{
			return this.validAudioMap[audioResName][0].isPlaying;
		}
		return false;
	}

	public void PlayTauntAudio(string audioResName, object owner = null)
	{
		// The first taunt always plays. After that, with coolDownTime 5 and the last taunt at 10s,
		// a call at 13s is ignored and one at 15.1s plays.
		if (this.tauntCoolDown.count == 0 || Time.realtimeSinceStartup - this.tauntCoolDown.lastPlayTime > this.tauntCoolDown.coolDownTime)
		{
			this.PlayAudio(audioResName, owner);
			this.tauntCoolDown.currentTauntAudio = audioResName;
			this.tauntCoolDown.lastPlayTime = Time.realtimeSinceStartup;
			AudioManager.TauntCoolDown tauntCoolDown = this.tauntCoolDown;
			tauntCoolDown.count = tauntCoolDown.count + 1;
		}
		else if (this.enableDebug)
		{
			GameDebug.Log(string.Concat("Taunt cool down , ignore audio ", audioResName));
		}
	}

	/// <summary>
	/// A name with one source and no busy entry plays that source in place, and never restarts it
	/// while it plays. Other names lend out their first idle source so copies can overlap, and do
	/// nothing when all are busy.
	/// </summary>
	public void PlayAudio(string audioResName, object owner = null)
	{
		// Hurt sounds share the once-per-frame flag with PlayContinusPitchAudio.
		if (audioResName.StartsWith("MonsterHurt"))
		{
			if (!this.hurtAduioFlag)
			{
				return;
			}
			this.hurtAduioFlag = false;
		}
		if (!this.validAudioMap.ContainsKey(audioResName))
		{
			return;
		}
		if (this.validAudioMap[audioResName].Count < 1)
		{
			return;
		}
		if (this.validAudioMap[audioResName].Count == 1 && !this.invalidAudioMap.ContainsKey(audioResName))
		{
			AudioSource item = this.validAudioMap[audioResName][0];
			if (item != null)
			{
				if (item.isPlaying)
				{
					return;
				}
				item.volume = this.sfxVolume;
				item.Play();
			}
			return;
		}
		AudioSource audioSource = this.validAudioMap[audioResName][0];
		audioSource.volume = this.sfxVolume;
		// Resets pitch that a pooled source might carry from earlier use.
		audioSource.pitch = 1f;
		audioSource.Play();
		this.validAudioMap[audioResName].Remove(audioSource);
		if (this.invalidAudioMap.ContainsKey(audioResName))
		{
			this.invalidAudioMap[audioResName].Add(audioSource);
		}
		else
		{
			List<AudioSource> audioSources = new List<AudioSource>();
			audioSources.Add(audioSource);
			this.invalidAudioMap.Add(audioResName, audioSources);
		}
		// Only an owner's first source is recorded; while that entry exists, later plays by the
		// same owner are not tracked.
		if (owner != null)
		{
			if (this.ownerList.ContainsKey(owner))
			{
				this.testOwner = owner as GameObject;
			}
			else
			{
				this.testOwner = null;
				this.ownerList.Add(owner, audioSource);
			}
		}
	}

	/// <summary>
	/// With no busy copy, fades out the single in-place source. Otherwise fades the owner's
	/// recorded source, or else the oldest busy one, and returns it to the idle pool at once.
	/// </summary>
	public void StopAudio(string audioResName, object owner = null)
	{
		if (this.enableDebug)
		{
			GameDebug.Log(string.Concat("Stop audio ", audioResName));
		}
		if (!this.invalidAudioMap.ContainsKey(audioResName) || this.invalidAudioMap[audioResName].Count < 1)
		{
			if (this.validAudioMap.ContainsKey(audioResName) && this.validAudioMap[audioResName].Count == 1)
			{
				AudioSource item = this.validAudioMap[audioResName][0];
				if (item != null)
				{
					base.StartCoroutine(this.XOut(this.normalAudioOutDuration, item, null));
				}
			}
			return;
		}
		AudioSource audioSource = this.invalidAudioMap[audioResName][0];
		if (owner != null && this.ownerList.ContainsKey(owner))
		{
			foreach (AudioSource ownedAudio in this.invalidAudioMap[audioResName])
			{
				if (ownedAudio != this.ownerList[owner])
				{
					continue;
				}
				audioSource = ownedAudio;
			}
			this.ownerList.Remove(owner);
		}
		base.StartCoroutine(this.XOut(this.normalAudioOutDuration, audioSource, null));
		this.validAudioMap[audioResName].Add(audioSource);
		this.invalidAudioMap[audioResName].Remove(audioSource);
	}

	/// <summary>
	/// Only idle sources get the new clip; sources lent out at the time keep the old one.
	/// </summary>
	public void ResetAudioClip(AudioClip clip, string audioName)
	{
		if (!this.validAudioMap.ContainsKey(audioName))
		{
			return;
		}
		foreach (AudioSource audioSource in this.validAudioMap[audioName])
		{
			audioSource.clip = clip;
		}
		return;
	}

	/// <summary>
	/// Follows MenuController, then the InGameMenu, then its countSfx, and returns null as soon as
	/// any step is missing.
	/// </summary>
	public AudioSource GetPauseAudioRef()
	{
		if (MenuController.GetInstance() == null)
		{
			return null;
		}
		GameObject menu = MenuController.GetInstance().GetMenu("InGameMenu");
		if (menu == null)
		{
			return null;
		}
		InGameMenu component = menu.GetComponent<InGameMenu>();
		if (component == null)
		{
			return null;
		}
		return component.countSfx.GetComponent<AudioSource>();
	}

	public void PlayRandomJumpAudio()
	{
		// The integer overload excludes the upper bound, so this gives 0, 1 or 2.
		int num = UnityEngine.Random.Range(0, 3);
		switch (num)
		{
			case 0:
			{
				this.PlayAudio("JumpA", null);
				break;
			}
			case 1:
			{
				this.PlayAudio("JumpB", null);
				break;
			}
			case 2:
			{
				this.PlayAudio("JumpC", null);
				break;
			}
			default:
			{
				this.PlayAudio("JumpA", null);
				break;
			}
		}
	}

	/// <summary>
	/// Plays a hurt-style sound that rises in pitch and loops while calls keep coming within
	/// hurtAudioDuration. Calls closer than minInternalDuration, or a second call in the same
	/// frame, are dropped.
	/// </summary>
	public void PlayContinusPitchAudio(string audioResName)
	{
		if (this.enableDebug)
		{
			GameDebug.Log(string.Concat(new string[] { "Play audio ", audioResName, Time.realtimeSinceStartup.ToString(), " ", this.lastPlayTime.ToString(), " ", (Time.realtimeSinceStartup - this.lastPlayTime).ToString() }));
		}
		if (Time.realtimeSinceStartup - this.lastPlayTime < this.minInternalDuration)
		{
			return;
		}
		if (!this.hurtAduioFlag)
		{
			return;
		}
		this.hurtAduioFlag = false;
		if (!this.validAudioMap.ContainsKey(audioResName))
		{
			return;
		}
		if (this.validAudioMap[audioResName].Count < 1)
		{
			return;
		}
		AudioSource audioSource = this.validAudioMap[audioResName][0];
		audioSource.volume = 1f;
		if (Time.realtimeSinceStartup - this.lastPlayTime < this.hurtAudioDuration)
		{
			this.pitchCount += 1f;
			this.pitchCount = Mathf.Min(this.pitchCountMax, this.pitchCount + 1f);
			// Mathf.Clamp takes its value first, so with value 0 this yields the lower bound:
			// pitchStep 0.1 on a first repeat gives pitchCount 2 and pitch 1.2.
			audioSource.pitch = Mathf.Clamp(0f, 1f + this.pitchStep * this.pitchCount, 2f);
			audioSource.loop = true;
			this.audioPlayState = AudioManager.AudioPlayState.LoopState;
		}
		else
		{
			audioSource.loop = false;
			// A late call ends any loop still running before this sound plays once at normal
			// pitch.
			if (this.audioPlayState == AudioManager.AudioPlayState.LoopState)
			{
				this.FadeOutStateAction();
			}
			this.pitchCount = 0f;
		}
		audioSource.Play();
		this.continousAudioRef = audioSource;
		this.lastPlayTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Drops the last two characters of the weapon name, so "Sword01" is matched as "Sword" against
	/// the object names of the target's sources.
	/// </summary>
	private AudioSource GetWeaponAttackAudio(string targetName, string weaponName)
	{
		weaponName = weaponName.Remove(weaponName.Length - 2);
		if (this.enableDebug)
		{
			GameDebug.Log(string.Concat("<color=red> Weapon name = ", targetName, "</color>"));
		}
		List<AudioSource> item = this.validAudioMap[targetName];
		foreach (AudioSource audioSource in item)
		{
			if (weaponName != audioSource.gameObject.name)
			{
				continue;
			}
			return audioSource;
		}
		GameDebug.Log(string.Format("<color=red> Get weapon attack audio error , {0} audio not found,target name = {1}</color>", weaponName, targetName));
		return null;
	}

	/// <summary>
	/// Creates one child AudioSource per TaskState name, not playing on awake, which GetAudios can
	/// then group by name.
	/// </summary>
	public void InstantiateTaskAudio()
	{
		string[] names = Enum.GetNames(typeof(InstituteStatisticController.TaskState));
		for (int i = 0; i < names.Length; i++)
		{
			string str = names[i];
			GameObject gameObject = new GameObject(str, new Type[] { typeof(AudioSource) })
			{
				transform = { parent = base.gameObject.transform }
			};
			gameObject.GetComponent<AudioSource>().playOnAwake = false;
		}
	}

	public AudioSource GetBGMAudio()
	{
		if (this.mainBgmRef != null)
		{
			return this.mainBgmRef;
		}
		if (this.validAudioMap.ContainsKey("BGM"))
		{
			return this.validAudioMap["BGM"][0];
		}
		return null;
	}

	public void PlayMainBGM()
	{
		if (this.mainBgmRef)
		{
			this.mainBgmRef.Play();
		}
		else
		{
			this.validAudioMap["BGM"][0].Play();
		}
	}

	/// <summary>
	/// Marks the fade at once so Update does not start it again, fades over hurtFadeDuration, then
	/// stops the source and restores its loop, pitch and volume.
	/// </summary>
	public void FadeOutStateAction()
	{
		this.audioPlayState = AudioManager.AudioPlayState.FadeOutState;
		base.StartCoroutine(this.XOut(this.hurtFadeDuration, this.continousAudioRef, delegate
		{
			this.continousAudioRef.Stop();
			this.continousAudioRef.loop = false;
			this.continousAudioRef.pitch = 1f;
			this.continousAudioRef.volume = this.sfxVolume;
			this.continousAudioRef = null;
			this.audioPlayState = AudioManager.AudioPlayState.None;
		}));
		if (this.continousAudioRef != null)
		{
			this.continousAudioRef.loop = false;
			this.pitchCount = 0f;
		}
	}

	/// <summary>
	/// Skipped when sound or music is muted, so ducking never brings silenced music back.
	/// </summary>
	public void CrossFadeBgm(float inDuration, float outDuration, float waitTime, float minVolume)
	{
		if (this.sfxVolume < 0.0001f)
		{
			return;
		}
		if (this.validAudioMap["BGM"][0].volume < 0.0001f)
		{
			return;
		}
		base.StartCoroutine(this.XFadeOutIn(inDuration, outDuration, waitTime, minVolume, this.validAudioMap["BGM"][0]));
	}

	/// <summary>
	/// Over duration, a1 falls from its own volume toward 0 while a2 rises toward sfxVolume, both
	/// clamped by a1's starting volume. Afterwards a1 is stopped and rewound, then the callback
	/// runs.
	/// </summary>
	private IEnumerator XFade(float duration, AudioSource a1, AudioSource a2, Action runOnEndFunction)
	{
		float originalVolume = a1.volume;
		float startTime = Time.realtimeSinceStartup;
		float endTime = startTime + duration;
		if (!a2.isPlaying)
		{
			a2.Play();
		}
		float a1StartVolume = a1.volume;
		float a2StartVolume = a2.volume;
		float startMaxMusicVolume = this.sfxVolume;
		while (Time.realtimeSinceStartup < endTime)
		{
			float volumePercent = 1f;
			// When more than a whole duration is left, the window is restarted from now.
			if (endTime - Time.realtimeSinceStartup > duration)
			{
				startTime = Time.realtimeSinceStartup;
				endTime = startTime + duration;
			}
			float deltaPercent = (Time.realtimeSinceStartup - startTime) / duration;
			float a1DeltaVolume = deltaPercent * a1StartVolume;
			float a2DeltaVolume = deltaPercent * (startMaxMusicVolume - a2StartVolume);
			a1.volume = Mathf.Clamp(0f, (a1StartVolume - a1DeltaVolume) * volumePercent, originalVolume);
			a2.volume = Mathf.Clamp(0f, (a2DeltaVolume + a2StartVolume) * volumePercent, originalVolume);
			yield return null;
		}
		a1.volume = 0f;
		a1.Stop();
		a1.timeSamples = 0;
		if (runOnEndFunction != null)
		{
			runOnEndFunction();
		}
	}

	/// <summary>
	/// Ramps a1 down in a straight line: from 0.8 over 0.5s it is at 0.4 after 0.25s. After
	/// stopping, volume goes back to sfxVolume so the next Play is heard.
	/// </summary>
	private IEnumerator XOut(float duration, AudioSource a1, Action runOnEndFunction)
	{
		float startTime = Time.realtimeSinceStartup;
		float endTime = startTime + duration;
		float maxVolume = a1.volume;
		while (Time.realtimeSinceStartup < endTime)
		{
			float volumePercent = 1f;
			if (endTime - Time.realtimeSinceStartup > duration)
			{
				startTime = Time.realtimeSinceStartup;
				endTime = startTime + duration;
			}
			float deltaVolume = (Time.realtimeSinceStartup - startTime) / duration * maxVolume;
			a1.volume = Mathf.Clamp01((maxVolume - deltaVolume) * volumePercent);
			yield return null;
		}
		a1.volume = this.sfxVolume;
		a1.Stop();
		a1.timeSamples = 0;
		if (runOnEndFunction != null)
		{
			runOnEndFunction();
		}
	}

	/// <summary>
	/// Starts a1 from silence and ramps it to sfxVolume over duration, then runs the callback.
	/// </summary>
	private IEnumerator XIn(float duration, AudioSource a1, Action runOnEndFunction)
	{
		float startTime = Time.realtimeSinceStartup;
		float endTime = startTime + duration;
		float a1StartVolume = 0f;
		float startMaxMusicVolume = this.sfxVolume;
		a1.volume = a1StartVolume;
		if (!a1.isPlaying)
		{
			a1.Play();
		}
		while (Time.realtimeSinceStartup < endTime)
		{
			float volumePercent = 1f;
			if (endTime - Time.realtimeSinceStartup > duration)
			{
				startTime = Time.realtimeSinceStartup;
				endTime = startTime + duration;
			}
			float deltaVolume = (Time.realtimeSinceStartup - startTime) / duration * (startMaxMusicVolume - a1StartVolume);
			a1.volume = Mathf.Clamp01((deltaVolume + a1StartVolume) * volumePercent);
			yield return null;
		}
		a1.volume = startMaxMusicVolume;
		if (runOnEndFunction != null)
		{
			runOnEndFunction();
		}
	}

	/// <summary>
	/// Fades a1 in to sfxVolume, holds for waitTime, then fades it out, stops it and rewinds it.
	/// </summary>
	private IEnumerator XInOut(float inDuration, float outDuration, float waitTime, AudioSource a1)
	{
		float startTime = Time.realtimeSinceStartup;
		float endTime = startTime + inDuration;
		float a1StartVolume = 0f;
		float startMaxMusicVolume = this.sfxVolume;
		a1.volume = a1StartVolume;
		if (!a1.isPlaying)
		{
			a1.Play();
		}
		while (Time.realtimeSinceStartup < endTime)
		{
			float volumePercent = 1f;
			if (endTime - Time.realtimeSinceStartup > inDuration)
			{
				startTime = Time.realtimeSinceStartup;
				endTime = startTime + inDuration;
			}
			float deltaVolume = (Time.realtimeSinceStartup - startTime) / inDuration * (startMaxMusicVolume - a1StartVolume);
			a1.volume = Mathf.Clamp01((deltaVolume + a1StartVolume) * volumePercent);
			yield return null;
		}
		a1.volume = startMaxMusicVolume;
		yield return new WaitForSeconds(waitTime);
		startTime = Time.realtimeSinceStartup;
		endTime = startTime + outDuration;
		float maxVolume = a1.volume;
		while (Time.realtimeSinceStartup < endTime)
		{
			float volumePercent = 1f;
			if (endTime - Time.realtimeSinceStartup > outDuration)
			{
				startTime = Time.realtimeSinceStartup;
				endTime = startTime + outDuration;
			}
			float deltaVolume = (Time.realtimeSinceStartup - startTime) / outDuration * maxVolume;
			a1.volume = Mathf.Clamp01((maxVolume - deltaVolume) * volumePercent);
			yield return null;
		}
		a1.volume = 0f;
		a1.Stop();
		a1.timeSamples = 0;
	}

	/// <summary>
	/// Ducks a1 to minVolume over outDuration, waits waitTime, then ramps it back to sfxVolume over
	/// inDuration. With minVolume 0.2, sfxVolume 1 and inDuration 2, it is at 0.6 one second into
	/// the rise.
	/// </summary>
	private IEnumerator XFadeOutIn(float inDuration, float outDuration, float waitTime, float minVolume, AudioSource a1)
	{
		float startTime = Time.realtimeSinceStartup;
		float endTime = startTime + outDuration;
		float maxVolume = a1.volume;
		while (Time.realtimeSinceStartup < endTime)
		{
			float volumePercent = 1f;
			if (endTime - Time.realtimeSinceStartup > outDuration)
			{
				startTime = Time.realtimeSinceStartup;
				endTime = startTime + outDuration;
			}
			float deltaVolume = (Time.realtimeSinceStartup - startTime) / outDuration * maxVolume;
			a1.volume = Mathf.Clamp((maxVolume - deltaVolume) * volumePercent, minVolume, 1f);
			yield return null;
		}
		a1.volume = minVolume;
		yield return new WaitForSeconds(waitTime);
		startTime = Time.realtimeSinceStartup;
		endTime = startTime + inDuration;
		float a1StartVolume = minVolume;
		float startMaxMusicVolume = this.sfxVolume;
		a1.volume = a1StartVolume;
		if (!a1.isPlaying)
		{
			a1.Play();
		}
		while (Time.realtimeSinceStartup < endTime)
		{
			float volumePercent = 1f;
			if (endTime - Time.realtimeSinceStartup > inDuration)
			{
				startTime = Time.realtimeSinceStartup;
				endTime = startTime + inDuration;
			}
			float deltaVolume = (Time.realtimeSinceStartup - startTime) / inDuration * (startMaxMusicVolume - a1StartVolume);
			if (a1 != null)
			{
				a1.volume = Mathf.Clamp01((deltaVolume + a1StartVolume) * volumePercent);
			}
			yield return null;
		}
		if (a1 != null)
		{
			a1.volume = startMaxMusicVolume;
		}
	}
}
