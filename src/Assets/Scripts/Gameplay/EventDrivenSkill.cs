/*
 * Runs a timed script of actions for one skill. StartSkill calls ResetAction, which copies the
 * enabled actions into a pending list sorted by time. Update then advances a timer and runs each
 * pending action whose time has passed, removing it from the list. Most actions look up a named
 * entry in the attackBoxes, effects, spawns or avatars arrays, or drive animation, camera, slow
 * motion, audio and screen effects. What gets started is recorded in private lists so that
 * StopSkill, through CleanUp, can undo it. Start creates those lists, so it has to run before
 * StartSkill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class EventDrivenSkill : BaseSkill 
{
	/// <summary>
	/// Chooses what ExecuteAction does with an Action; for most values, stringValue names the entry
	/// or resource the action works on.
	/// </summary>
	public enum Fuction
	{
		EnableAttackBox,
		DisableAttackBox,
		SwitchAttackBox,
		PlayFx,
		StopFx,
		SpawnObject,
		StartScreenEffect,
		StopScreenEffect,
		SetKnightAnimation,
		StartCameraMotion,
		StopCameraMotion,
		StartSlowMotion,
		StopSlowMotion,
		AddStatusEffect,
		EnableHintEffect,
		DisableHintEffect,
		ChargeTrigger,
		PlayAudio,
		AddItemEffect,
		RemoveStatusEffect,
		StopAudio,
		DisableInput,
		EnableInput,
		ChangeAvatar,
		ResetAvatar,
		
	}
	
	/// <summary>
	/// A prefab the SpawnObject action can create: offset is added to this object's position,
	/// follow keeps its x aligned in LateUpdate, and child parents it to this transform.
	/// </summary>
	[System.Serializable]
	public class SpawnData
	{
		public string name;
		public GameObject prefab;
		public Vector3 offset;
		public bool follow;
		public bool child;
	}
	
	[System.Serializable]
	public class ParticleData
	{
		public string name;
		public GameObject fx;
	}
	
	[System.Serializable]
	public class AttackBoxData
	{
		public string name;
		public ContinuousAttack attackBox;
	}
	
	[System.Serializable]
	public class AvatarData
	{
		public string name;
		public string knight;
		public string mount;
		public string weapon;
	}
	
	/// <summary>
	/// One step of the script: time is in seconds since StartSkill, and entries with enable false
	/// are skipped by ResetAction.
	/// </summary>
	[System.Serializable]
	public class Action
	{
		public float time;
		public Fuction function;
		public string stringValue;
		public bool enable;
	}
	
	public AttackBoxData[] attackBoxes;
	public ParticleData[] effects;
	public SpawnData[] spawns;
	public AvatarData[] avatars;
	/// <summary>
	/// The authored script; it is only read at runtime and copied into pendingActionList at each
	/// start.
	/// </summary>
	public List<Action> actions;
	
	public bool enableDebug;

    private List<GameObject> tempObjectList;
	private List<GameObject> followObjectList;
	private List<string> tempTriggerList;
	private List<string> screenEffectList;
	private List<Action> pendingActionList;	
    private List<string> audioEffectList;
	/// <summary>
	/// Parts in use before the last ChangeAvatar, kept so ResetAvatar can restore them; null means
	/// there is nothing to restore.
	/// </summary>
	private AvatarData srcAvatarData;
	private float timer;
	private bool started = false;
	private bool initComplete = false;
	/// <summary>
	/// X offset of the most recently spawned object; all follow objects share it, so with two
	/// follow spawns both use the later one's offset.
	/// </summary>
	private float offset;
	
	/// <summary>
	/// Once the Smash branch in Update sets this, Update stops running actions and no longer checks
	/// duration; nothing in this file clears it.
	/// </summary>
	public bool isOpen = false;
	
	void Start()
	{    
        tempObjectList = new List<GameObject>();
		screenEffectList = new List<string>();
		followObjectList = new List<GameObject>();
		tempTriggerList = new List<string>();
		pendingActionList = new List<Action>();
        audioEffectList = new List<string>();
		
		// Attack boxes start inactive and are only switched on by an EnableAttackBox action.
		DisableAttackBox();
		
		foreach (AttackBoxData attackBoxData in attackBoxes)
		{
			// The lambda reads GameConfig each time damage is asked for, so the value in effect at
			// hit time is used rather than the one at Start.
			attackBoxData.attackBox.getDamagePoint = () => {return GameConfig.GetInstance().SkillDamage; };
		}
		
		initComplete = true;
    }
	
	void Update()
	{		
		if (!started)
		{
			return ;
		}
		
		timer += Time.deltaTime;		
		
		// Execute action
		Action action = GetCurrentAction();
		
		// The Smash check looks at the earliest pending action without comparing its time, so it
		// fires on the first frame that action reaches the head of the list. The action is not
		// executed or removed; the animator trigger is scheduled instead.
		if (action != null &&  action.stringValue == "Smash" && LocalMode.Instance.playerInfo.Actor==LocalMode.ActorType.XiaoQing&& !isOpen)
		{

			isOpen=true;
   			StartCoroutine(CountdownSkillOver());

		}else if(!isOpen){
			// Several actions can run in one frame: with actions at 0.10 and 0.15 and a frame that
			// takes timer to 0.20, both run in time order.
			while (action != null && timer >= action.time)
			{
				ExecuteAction(action);			
				action = GetCurrentAction();
			}	
		
			// duration comes from BaseSkill; owner.StopSkill goes through the controller, which
			// calls StopSkill on this component.
			if (timer >= duration)
			{
				// Need to stop skill in advance
				owner.StopSkill();
			}
			
		}
		
		
	}
	
	void LateUpdate()
	{
		if (!started)
		{
			return ;
		}
		
		// Only x is synced, so follow objects keep their own y and z.
		float pos = transform.position.x;

		foreach (var obj in followObjectList)
		{
			if (!obj)
			{
				continue ;
			}
			
			Vector3 p = obj.transform.position;
			p.x = pos + offset;
			obj.transform.position = p;
		}		
	}


	 /// <summary>
	 /// WaitForSeconds counts scaled time, so slow motion lengthens the 1.1 s delay before
	 /// Skill3Over is set.
	 /// </summary>
	 IEnumerator CountdownSkillOver(){

    	yield return new WaitForSeconds(1.1f);
		BaseSingleton<KnightAnimationController>.Instance.animator.SetTrigger("Skill3Over");

    }
	
	/// <summary>
	/// List.Sort is not stable, so actions sharing a time may run in either order.
	/// </summary>
	void ResetAction()
	{
		pendingActionList.Clear();
		
		foreach (Action action in actions)
		{
			if (!action.enable)
			{
				continue ;
			}
			
			pendingActionList.Add(action);
		}
		
		// Sort by action time
		pendingActionList.Sort((Action lhs, Action rhs)=>{ return lhs.time.CompareTo(rhs.time); });
	}
	
	/// <summary>
	/// The list is sorted by time, so index 0 is always the earliest remaining action.
	/// </summary>
	Action GetCurrentAction()
	{
		if (pendingActionList.Count == 0)
		{
			return null;
		}
		
		return pendingActionList[0];
	}
	
	void ExecuteAction(Action action)
	{		
		switch (action.function)
		{
		case Fuction.EnableAttackBox:
			EnableAttackBox(action.stringValue);
			break;
		case Fuction.DisableAttackBox:
			DisableAttackBox();
			break;
		case Fuction.PlayFx:
			PlayFx(action.stringValue);
			break;
		case Fuction.StopFx:
			StopFx(action.stringValue);
			break;
		case Fuction.SpawnObject:
			SpawnObject(action.stringValue);
			break;
		case Fuction.StartScreenEffect:
			PlayScreenEffect(action.stringValue);
			break;
		case Fuction.StopScreenEffect:
			StopScreenEffect(action.stringValue);			
			break;
		case Fuction.SetKnightAnimation:
			SetKnightAnimationTrigger(action.stringValue);			
			break;
		case Fuction.StartCameraMotion:
			CameraController.GetInstance().motionCameraEffect.Play(cameraMotion);
			break;
		case Fuction.StopCameraMotion:
			CameraController.GetInstance().motionCameraEffect.Stop(cameraMotion);
			break;
		case Fuction.StartSlowMotion:
			timeController.StartSlowdown();
			break;
		case Fuction.StopSlowMotion:
			timeController.StopSlowdown();
			break;
		case Fuction.EnableHintEffect:
			if (HintGUI.GetInstance() != null)
			{
				HintGUI.GetInstance().EnableHint("S_Skill", true);
			}
			break;
		case Fuction.DisableHintEffect:
			if (HintGUI.GetInstance() != null)
			{
				HintGUI.GetInstance().EnableHint("S_Skill", false);
			}
			break;
		case Fuction.ChargeTrigger:
			{
				MainCharacter.GetInstance().knight.animationController.SetTrigger("SkillA");
				MainCharacter.GetInstance().horseAnimator.SetTrigger("SkillA");
				MainCharacter.GetInstance().rootAnimator.SetTrigger("SkillA");					
			}
			break;
		case Fuction.PlayAudio:			
			if (AudioManager.GetInstance())
			{
				AudioManager.GetInstance().PlayAudio(action.stringValue, owner);
			}
            // The name is recorded even without an AudioManager, so CleanUp can still try to stop
            // it; StopAudio removes one matching entry.
            audioEffectList.Add(action.stringValue);
			break;
		case Fuction.StopAudio:			
			if (AudioManager.GetInstance())
			{
				AudioManager.GetInstance().StopAudio(action.stringValue, owner);
			}
            audioEffectList.Remove(action.stringValue);
			break;
		case Fuction.AddStatusEffect:
			MainCharacter.GetInstance().skillController.AddStatus();
			break;
		case Fuction.RemoveStatusEffect:
			MainCharacter.GetInstance().skillController.RemoveStatus();
			break;
		case Fuction.DisableInput:
			EnablePlayerInput(false);
			break;
		case Fuction.EnableInput:
			EnablePlayerInput(true);
			break;
		case Fuction.ChangeAvatar:
			ChangeAvatar(action.stringValue);
			break;
		case Fuction.ResetAvatar:
			ResetAvatar();
			break;
		default:
			break;
		}
		
		// Each action is removed after it runs, so it runs at most once per start.
		pendingActionList.Remove(action);
		
		if (enableDebug)
		{
			GameDebug.Log("Execute action: " + action.function + ", Time: " + timer);
		}
	}
	
	/// <summary>
	/// A restart first runs a full StopSkill so the previous run's spawns, effects and avatar are
	/// undone before the timer restarts at zero.
	/// </summary>
	public override void StartSkill()
	{
		if (started)
		{
			StopSkill();
		}
				
		ResetAction();
		
		timer = 0;
		started = true;
	}
	
	/// <summary>
	/// Returns early until Start has built the lists. Otherwise it restores input, camera motion,
	/// slow motion and avatar, then clears everything recorded in CleanUp.
	/// </summary>
	public override void StopSkill()
	{		
		if (!initComplete)
		{
			return ;
		}
		
		started = false;
		DisableAttackBox();
		EnablePlayerInput(true);
		
		if (cameraMotion.IsPlaying)
		{
			CameraController.GetInstance().motionCameraEffect.Stop(cameraMotion);
		}
		
		if (timeController.StartFlag)
		{
			timeController.StopSlowdown();
		}
		
		ResetAvatar();
		CleanUp();
	}
	
	/// <summary>
	/// Resets the animation triggers that were set, destroys spawned objects along with any
	/// children, and stops the tracked screen effects and audio. It also stops every configured fx,
	/// whether or not it was played.
	/// </summary>
	void CleanUp()
	{
		Knight knight = MainCharacter.GetInstance().knight;
		
		// Reset trigger
		foreach (string triggerName in tempTriggerList)
		{
			knight.ResetAnimationTrigger(triggerName);
		}
		tempTriggerList.Clear();
		
		// Delete prefab
		foreach (GameObject go in tempObjectList)
		{
			Destroy(go);
		}
		tempObjectList.Clear();
		
		// Stop effect
		foreach (string effectName in screenEffectList)
		{
			ScreenEffectManager.GetInstance().StopEffect(effectName);
		}
		screenEffectList.Clear();
		
		followObjectList.Clear();
		
		foreach (var effectData in effects)
		{
			StopFx(effectData.name);
		}
		
        foreach (string s in audioEffectList)
        {
            if (AudioManager.GetInstance() == null)
            {
                continue;
            }
            AudioManager.GetInstance().StopAudio(s, null);
        }
        audioEffectList.Clear();
	}
	
	void PlayFx(string name)
	{
		// Array.Find returns the first entry with that name or null, so unknown names are ignored.
		ParticleData data = System.Array.Find(effects, x => x.name == name);
		if (data == null)
		{
			return ;
		}
		
		GameHelper.PlayFx(data.fx);
	}
	
	void StopFx(string name)
	{
		ParticleData data = System.Array.Find(effects, x => x.name == name);
		if (data == null)
		{
			return ;
		}
		
		GameHelper.StopFx(data.fx);
	}
	
	void PlayScreenEffect(string name)
	{
		// Duplicates are recorded as well; each StopScreenEffect removes one entry.
		screenEffectList.Add(name);
		ScreenEffectManager.GetInstance().StartEffect(name);
	}
	
	void StopScreenEffect(string name)
	{
		if (screenEffectList.Contains(name))
		{
			screenEffectList.Remove(name);
		}
		
		ScreenEffectManager.GetInstance().StopEffect(name);
	}
	
	void SpawnObject(string name)
	{
		SpawnData data = System.Array.Find(spawns, x => x.name == name);
		if (data == null)
		{
			return;
		}
		
		GameObject go = Instantiate(data.prefab) as GameObject;
		offset = data.offset.x;
		// The position is added to the prefab's own position: a prefab at (0,1,0), this object at
		// (5,0,0) and an offset of (2,0,0) give (7,1,0).
		go.transform.position += transform.position + data.offset;
		if (data.follow)
		{
			followObjectList.Add(go);
		}
		if (data.child)
		{
			go.transform.parent = transform;
		}
		tempObjectList.Add(go);
	}
	
	void SetKnightAnimationTrigger(string name)
	{
		MainCharacter.GetInstance().knight.SetAnimationTrigger(name);
		tempTriggerList.Add(name);
	}
	
	void DisableAttackBox()
	{
		foreach (var attackBox in attackBoxes)
		{
			attackBox.attackBox.gameObject.SetActive(false);
		}
	}
	
	void EnablePlayerInput(bool enabled)
	{
		MainCharacter.GetInstance().knight.EnableAttack(enabled);
	}
	
	/// <summary>
	/// Makes only the named box active and deactivates all others, then wakes its Rigidbody so
	/// physics processes it at once; each box needs a Rigidbody.
	/// </summary>
	void EnableAttackBox(string name)
	{
		AttackBoxData data = System.Array.Find(attackBoxes, x => x.name == name);
		if (data == null)
		{
			return ;
		}
		
		foreach (var attackBox in attackBoxes)
		{
			if (attackBox == data)
			{
				attackBox.attackBox.gameObject.SetActive(true);
				
				attackBox.attackBox.GetComponent<Rigidbody>().WakeUp();
			}
			else
			{
				attackBox.attackBox.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// The current parts are saved just before switching, so a second ChangeAvatar saves the first
	/// swap's parts and ResetAvatar then returns to those.
	/// </summary>
	void ChangeAvatar(string name)
	{
		EventDrivenSkill.AvatarData data = System.Array.Find(avatars, x => x.name == name);
		if (data == null)
		{
			return ;
		}
		
		CustomizationController controller = MainCharacter.GetInstance().customizationController;
		
		srcAvatarData = new EventDrivenSkill.AvatarData();
		srcAvatarData.knight = controller.knightPrefabName;
		srcAvatarData.mount = controller.mountPrefabName;
		srcAvatarData.weapon = controller.weaponPrefabName;
		
		controller.ChangeKnight(data.knight);
		controller.ChangeMount(data.mount);
		controller.ChangeWeapon(data.weapon);
	}
	
	void ResetAvatar()
	{
		if (srcAvatarData == null)
		{
			return ;
		}
		
		CustomizationController controller = MainCharacter.GetInstance().customizationController;
		controller.ChangeKnight(srcAvatarData.knight);
		controller.ChangeMount(srcAvatarData.mount);
		controller.ChangeWeapon(srcAvatarData.weapon);
		// Cleared so later ResetAvatar calls, such as the one in StopSkill, do nothing.
		srcAvatarData = null;
	}
}
