/*
 * Builds the player character at runtime. It instantiates mount, knight, weapon and accessory
 * prefabs through CharacterCustomizationManager and wires their animators, effects and attack data
 * into MainCharacter and Knight. Awake copies the equipped part names from DataManager into the
 * name fields and the player info; Init then applies mount, knight, weapon and skill in that order
 * and fires customizationNotify. Order matters: ChangeWeapon attaches to the current knight
 * customization, and ChangeKnight carries an existing weapon and accessory over to the new body.
 * Animation sync after a mount or knight change waits for the next Update through needRefresh.
 */
using UnityEngine;
using System;

public class CustomizationController : BaseSingleton<CustomizationController>, ICharacterCustomization 
{
	public MainCharacter mainCharacter;
	public Knight knight;
	public bool useExternalData=true;

	public Transform knightMount;
	public Transform horseMount;
	public Transform fxMount;
	/// <summary>
	/// Invoked after Init and after each debug arrow change.
	/// </summary>
	public Action customizationNotify;

	public string knightPrefabName;
	public string mountPrefabName;
	public string weaponPrefabName;
	public string accessoryPrefabName;
	/// <summary>
	/// Formatted as the two-digit suffix of the skill name in UpdateSkillName.
	/// </summary>
	public int skillLevel=4;

	public bool enableDebug=false;

	public bool showDebugGUI=false;
	public Rect windowRect;
	public int windowID;

	/// <summary>
	/// Set by ChangeMount and ChangeKnight so SyncMoveAnimation runs once in the next Update, after
	/// the new animators are in place.
	/// </summary>
	bool needRefresh=false;

	GameObject currentMountModel;
	GameObject currentKnightModel;

	WeaponCustomization currentWeaponCustomization;
	KnightCustomization currentKnightCustomization;
	MountCustomization currentMountCustomization;
	AccessoryCustomization currentAccessoryCustomization;

	string skillName;

	void Awake()
	{
		// The BaseSingleton setup runs before the early returns, so it happens even without
		// external data.
		base.Awake();

		if(DataManager.GetInstance()==null||!useExternalData)
			return;

		DataManager.EquipmentIndex equipmentIndex=DataManager.GetInstance().GetEquipmentIndex();

		if(equipmentIndex==null)
		{
			GameDebug.LogError("Invalid current equipment data");
			return;
		}

		knightPrefabName=equipmentIndex.heroPrefabName;
		mountPrefabName=equipmentIndex.mountPrefabName;
		weaponPrefabName=equipmentIndex.weaponPrefabName;
		accessoryPrefabName=equipmentIndex.accessoryPrefabName;
		skillLevel=equipmentIndex.heroSkillLevel;
		// Enum.Parse and int.Parse throw on a mismatch, so the hero prefab name must spell an
		// ActorType member and the weapon prefab name must be an integer.
		LocalMode.Instance.playerInfo.Actor=(LocalMode.ActorType)Enum.Parse(typeof(LocalMode.ActorType),knightPrefabName);
		LocalMode.Instance.playerInfo.WeaponID=int.Parse(weaponPrefabName);
		LocalMode.Instance.playerInfo.HP=Growth.PlayerBagManager.GetInstance().currentHero.HP;

		UpdateSkillName();

		if(enableDebug)
			GameDebug.Log(string.Format("Hero index = {0},weapon index = {1},mount index = {2},skill = {3}",knightPrefabName,weaponPrefabName,mountPrefabName,skillName));
	}

	void UpdateSkillName()
	{
		// With skillLevel 4 the suffix is Skill04; the prefix is the Knight's current knightType.
		skillName=string.Format("{0}Skill{1:D2}",knight.knightType,skillLevel);
	}
	
	public void Init()
	{
		// The mount is loaded by the fixed name "Hide", not from mountPrefabName.
		ChangeMount("Hide");
		// The knight must exist before the weapon steps below, because they attach to its
		// KnightCustomization.
		ChangeKnight(LocalMode.Instance.playerInfo.Actor.ToString());
		if(LocalMode.Instance.playerInfo.Actor==LocalMode.ActorType.XiaoQing)
		{
			ChangeBackWeapon(LocalMode.Instance.playerInfo.WeaponID.ToString());
		}

		ChangeWeapon(LocalMode.Instance.playerInfo.WeaponID.ToString());

		UpdateSkillName();
		// The skill is named from the actor, so XiaoQing gives XiaoQingSkill, and ChangeSkill
		// keeps that name in skillName for the debug arrows.
		ChangeSkill(LocalMode.Instance.playerInfo.Actor.ToString()+"Skill");

		if(customizationNotify!=null)
			customizationNotify();
	}

	void Update()
	{
		if(needRefresh)
		{
			needRefresh=false;
			RefreshAnimation();
		}
	}

	void RefreshAnimation()
	{
		mainCharacter.SyncMoveAnimation();
	}

	/// <summary>
	/// Callback for a GUI window. In each row the arrows step to the previous or next name in the
	/// manager's list, wrapping at the ends, and then notify; the middle button reapplies the
	/// current name without notifying.
	/// </summary>
	void DebugWindow(int id)  
	{
		CharacterCustomizationManager manager=CharacterCustomizationManager.GetInstance();

		GUILayout.BeginHorizontal();
		if(GUILayout.Button("<"))
		{
			ChangeMount(manager.FindMountPrefabName(mountPrefabName,-1));
			if(customizationNotify!=null)
				customizationNotify();
		}
		
		if(GUILayout.Button("Change Mount"))
		{
			ChangeMount(mountPrefabName);
		}
		
		if(GUILayout.Button(">"))
		{
			ChangeMount(manager.FindMountPrefabName(mountPrefabName,1));
			if(customizationNotify!=null)
				customizationNotify();
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		if(GUILayout.Button("<"))
		{
			ChangeKnight(manager.FindKnightPrefabName(knightPrefabName,-1));
			if(customizationNotify!=null)
				customizationNotify();
		}

		if(GUILayout.Button("Change Knight"))
		{
			ChangeKnight(knightPrefabName);
		}

		if(GUILayout.Button(">"))
		{
			ChangeKnight(manager.FindKnightPrefabName(knightPrefabName,1));
			if(customizationNotify!=null)
				customizationNotify();
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		if(GUILayout.Button("<"))
		{
			ChangeWeapon(manager.FindWeaponPrefabName(weaponPrefabName,-1));
			if(customizationNotify!=null)
				customizationNotify();
		}
		
		if(GUILayout.Button("Change Weapon"))
		{
			ChangeWeapon(weaponPrefabName);
		}
		
		if(GUILayout.Button(">"))
		{
			ChangeWeapon(manager.FindWeaponPrefabName(weaponPrefabName,1));
			if(customizationNotify!=null)
				customizationNotify();
		}
		GUILayout.EndHorizontal();

		// The accessory arrows do nothing while no accessory is set, since there is no name to
		// step from. The toggle removes the current accessory or equips the first one listed.
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("<"))
		{
			if(string.IsNullOrEmpty(accessoryPrefabName)==false)
			{
				string result=manager.FindAccessoryPrefabName(accessoryPrefabName,-1);
				ChangeAccessory(result);
				if(customizationNotify!=null)
					customizationNotify();
			}
		}

		if(GUILayout.Button("Toggle Accessory"))
		{
			if(string.IsNullOrEmpty(accessoryPrefabName)==false)
				ChangeAccessory(null);
			else
				ChangeAccessory(manager.accessories[0]);;
		}

		if(GUILayout.Button(">"))
		{
			if(string.IsNullOrEmpty(accessoryPrefabName)==false)
			{
				string result=manager.FindAccessoryPrefabName(accessoryPrefabName,1);
				ChangeAccessory(result);
				if(customizationNotify!=null)
					customizationNotify();
			}
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		if(GUILayout.Button("<"))
		{
			ChangeSkill(mainCharacter.skillController.FindSkillName(skillName,-1));
			if(customizationNotify!=null)
					customizationNotify();
		}
		
		if(GUILayout.Button("Change Skill"))
		{
			ChangeSkill(skillName);
		}
		
		if(GUILayout.Button(">"))
		{
			ChangeSkill(mainCharacter.skillController.FindSkillName(skillName,1));
			if(customizationNotify!=null)
					customizationNotify();
		}
		GUILayout.EndHorizontal();

		// Lets the whole window be dragged.
		GUI.DragWindow();
	}

	public void EnableWeapon(bool enabled)
	{
		// Needs an equipped weapon.
		currentWeaponCustomization.model.gameObject.SetActive(enabled);
	}

	public WeaponCustomization CurrentWeaponCustomization
	{
		get{return currentWeaponCustomization;}
	}

	public AccessoryCustomization CurrentAccessoryCustomization
	{
		get{return currentAccessoryCustomization;}
	}

	public KnightCustomization CurrentKnightCustomization
	{
		get{return currentKnightCustomization;}
	}

	public MountCustomization CurrentMountCustomization
	{
		get{return currentMountCustomization;}
	}

	public void ChangeMount(string name)
	{
		CharacterCustomizationManager manager=CharacterCustomizationManager.GetInstance();
		
		// A missing mount prefab gives null, and Instantiate then throws before the old mount is
		// touched.
		GameObject prefab=manager.GetMountPrefab(name);
		
		GameObject newModel=(GameObject)Instantiate(prefab);

		if(currentMountModel)
		{
			Destroy(currentMountModel);
			currentMountModel=null;
		}
		
		newModel.transform.parent=horseMount;
		newModel.transform.localPosition=Vector3.zero;
		newModel.transform.localRotation=Quaternion.identity;
		
		currentMountModel=newModel;
		
		// The mount prefab root must carry MountCustomization, Animator and
		// AnimatorStateController; the root node animator and the horse animator take their
		// override controllers from it.
		currentMountCustomization=newModel.GetComponent<MountCustomization>();
		//sync animation
		mainCharacter.rootAnimator.runtimeAnimatorController=currentMountCustomization.rootNodeOverrideController;
		mainCharacter.horseAnimator=newModel.GetComponent<Animator>();
		mainCharacter.horseAnimator.runtimeAnimatorController=currentMountCustomization.mountOverrideController;
		mainCharacter.animatorStateController=newModel.GetComponent<AnimatorStateController>();
		
		
		mainCharacter.ResetAnimator();
		
		needRefresh=true;
		
		mountPrefabName=name;

		if(enableDebug)
			GameDebug.Log("Change mount model to "+newModel.name,gameObject);
	}

	public void ChangeKnight(string name)
	{
		CharacterCustomizationManager manager=CharacterCustomizationManager.GetInstance();
		
		GameObject prefab=manager.GetKnightPrefab(name);
		
		GameObject newModel=(GameObject)Instantiate(prefab);

		// The weapon model is detached from the old knight before that knight is destroyed, and it
		// is reattached to the new one after the swap.
		if(currentWeaponCustomization!=null)
		{
			currentWeaponCustomization.model.transform.parent=null;
		}

		if(currentAccessoryCustomization!=null)
		{
			currentKnightCustomization.DetachWing(currentAccessoryCustomization);
		}

		if(currentKnightModel)
		{
			Destroy(currentKnightModel);
			currentKnightModel=null;
			currentKnightCustomization=null;
		}

		currentKnightCustomization=newModel.GetComponent<KnightCustomization>();

		//clean up fxs from last knight
		foreach(Transform childTf in fxMount.transform)
		{
			Destroy(childTf.gameObject);
		}

		//attach fxs
		Transform fxTf=currentKnightCustomization.fxGroup.transform;
		fxTf.parent=fxMount;
		fxTf.localPosition=Vector3.zero;
		fxTf.localRotation=Quaternion.identity;

		newModel.transform.parent=knightMount;
		newModel.transform.localPosition=Vector3.zero;
		newModel.transform.localRotation=Quaternion.identity;

		currentKnightModel=newModel;

		knight.animationController=newModel.GetComponent<KnightAnimationController>();
		knight.animatorStateController=newModel.GetComponent<AnimatorStateController>();
		knight.knightType=currentKnightCustomization.knightType;

		newModel.GetComponent<EventRedirector>().target=knight.transform;

		knight.ResetAnimator();
		// Counter animations and counter effects come from the knight body; weapon overrides are
		// reapplied below only if a weapon already exists.
		knight.animationController.SetCounterAnimation(currentKnightCustomization.overrideController,currentKnightCustomization.subOverrideControllers);
		knight.attackConfig.counterAFx=currentKnightCustomization.counterAFx;
		knight.attackConfig.counterBFx=currentKnightCustomization.counterBFx;
		knight.attackConfig.counterCFx=currentKnightCustomization.counterCFx;

		needRefresh=true;

		knightPrefabName=name;

		// On the first call no weapon exists yet, so Init's ChangeWeapon does the attaching and
		// override setup instead.
		if(currentWeaponCustomization!=null)
		{
			currentKnightCustomization.AttachWeapon(currentWeaponCustomization.model);
			knight.animationController.SetAnimatorOverrideController(currentWeaponCustomization.overrideController,currentWeaponCustomization.subOverrideControllers);
      	  	knight.SetAttackSpeed();
		}

		if(currentAccessoryCustomization!=null)
		{
			currentKnightCustomization.AttachWing(currentAccessoryCustomization);
		}

		if(enableDebug)
			GameDebug.Log("Change knight model to "+newModel.name,gameObject);
		SetActorHeight();
	}

	public void ChangeBackWeapon(string name)
	{
		CharacterCustomizationManager manager=CharacterCustomizationManager.GetInstance();

		GameObject prefab;
		if (LocalMode.Instance.playerInfo.Actor==LocalMode.ActorType.XiaoQing)
		{
			 // XiaoQing's back weapon uses a b-prefixed prefab, so weapon 3 loads Weapons/b3.
			 prefab=manager.GetWeaponPrefab("b"+name);
		}
		else 
		{
			 prefab=manager.GetWeaponPrefab(name);
		}
		GameObject newModel=(GameObject)Instantiate(prefab);
		// Reads the KnightCustomization from knightMount's first child, so a knight must already
		// be mounted.
		KnightCustomization kc = knightMount.GetChild(0).GetComponent<KnightCustomization>();
		//只允许携带一把武器
		if(kc.backWeapon.childCount>0){
			Destroy(kc.backWeapon.GetChild(0).gameObject);
		}

		UITools.AddChild(newModel,kc.backWeapon,1f);
		newModel.transform.localRotation =Quaternion.identity;
	}

	public void ChangeWeapon(string name)
	{
		CharacterCustomizationManager manager=CharacterCustomizationManager.GetInstance();

		// XiaoQing and YanShiSan also get a back weapon under the same name, with XiaoQing's taken
		// from the b-prefixed prefab.
		if (LocalMode.Instance.playerInfo.Actor==LocalMode.ActorType.XiaoQing)
		{
			ChangeBackWeapon(name);
		}
		if (LocalMode.Instance.playerInfo.Actor==LocalMode.ActorType.YanShiSan)
		{
			ChangeBackWeapon(name);
		}

		GameObject prefab=manager.GetWeaponPrefab(name);
		GameObject newModel=(GameObject)Instantiate(prefab);
		
		// The model and the customization object are destroyed separately, since the model is
		// handed to the knight on its own through AttachWeapon.
		if(currentWeaponCustomization)
		{
			Destroy(currentWeaponCustomization.model.gameObject);
			Destroy(currentWeaponCustomization.gameObject);
			currentWeaponCustomization=null;
		}
		
		// The customization object stays under this controller; only its model goes to the knight
		// below.
		newModel.transform.parent=transform;
		newModel.transform.localPosition=Vector3.zero;
		
		WeaponCustomization customization=newModel.GetComponent<WeaponCustomization>();
		
		KnightWeapon _weapon=customization.weapon;

		knight.animationController.SetAnimatorOverrideController(customization.overrideController,customization.subOverrideControllers);
		mainCharacter.knight.weapon=_weapon;
		_weapon.owner=mainCharacter.knight;

		knight.DisableWeaponCollider();
		
		// The weapon's combos, shots, shoot points, effects, speed range and name replace the
		// knight's attack configuration, and SetAttackSpeed then runs on the new values.
		Knight.KnightAttackConfig attackConfig=mainCharacter.knight.attackConfig; 

		attackConfig.comboA=_weapon.comboA;
		attackConfig.comboB=_weapon.comboB;
		attackConfig.comboC=_weapon.comboC;
		attackConfig.comboD=_weapon.comboD;
		attackConfig.comboE=_weapon.comboE;
		attackConfig.jumpAttack=_weapon.jumpAttack;
		attackConfig.shoots=_weapon.shoots;
		attackConfig.shootPoint=_weapon.shootNode;
		attackConfig.weaponShoots = _weapon.weaponShoots;
		attackConfig.weaponShootPoint = _weapon.weaponShootNode;
		attackConfig.directionalShootPoint=_weapon.directionalShootNode;
		attackConfig.attackRangeFx=_weapon.attackRangeFx;
		attackConfig.attackSpeedRange=_weapon.speedRange;
		attackConfig.comboEffectC=_weapon.comboEffectC;
		attackConfig.weaponName = _weapon.weaponDetailType;
		
		attackConfig.comboEffectD=_weapon.comboEffectD;

		knight.SetAttackSpeed();

		// Weapons without an attack sensor skip this; otherwise the knight becomes the sensor's
		// owner and takes the sensor's CheckValidComboTarget.
		if(_weapon.attackSensor)
		{
			_weapon.attackSensor.owner=knight;
			_weapon.attackSensor.owner.CheckValidComboTarget=_weapon.attackSensor.CheckValidComboTarget;
		}

		// Needs currentKnightCustomization, so ChangeKnight must run first.
		currentKnightCustomization.AttachWeapon(customization.model);
		currentWeaponCustomization=customization;
		
		weaponPrefabName=name;

		// The bullet pool is reset after the shoot configuration has been replaced.
		knight.ResetBulletPool();
		
		if(enableDebug)
			GameDebug.Log("Change weapon model to"+newModel.name,gameObject);
	}

	public void ChangeSkill(string name)
	{
		if(enableDebug)
			GameDebug.Log("Change skill to "+name,gameObject);

		skillName=name;
		mainCharacter.skillController.ChangeSkill(name);
	}

	public void ChangeAccessory(string name)
	{
		// The old accessory is told to detach before it and its model are destroyed.
		if(currentAccessoryCustomization)
		{
			currentAccessoryCustomization.OnDetach(this);
			
			Destroy(currentAccessoryCustomization.model.gameObject);
			Destroy(currentAccessoryCustomization.gameObject);
			currentAccessoryCustomization=null;
		}

		// A null or empty name removes the accessory: the slot stays empty and accessoryPrefabName
		// is cleared, which the debug arrows treat as no accessory.
		if(string.IsNullOrEmpty(name))
		{
			accessoryPrefabName=null;
			if(enableDebug)
				GameDebug.Log("Disable accessory",gameObject);
			return;
		}
		
		CharacterCustomizationManager manager=CharacterCustomizationManager.GetInstance();
		
		GameObject prefab=manager.GetAccessoryPrefab(name);
		
		GameObject newModel=(GameObject)Instantiate(prefab);
		
		newModel.transform.parent=transform;
		newModel.transform.localPosition=Vector3.zero;
		
		currentAccessoryCustomization=newModel.GetComponent<AccessoryCustomization>();

		currentAccessoryCustomization.OnAttach(this);

		currentAccessoryCustomization.SetInGameMode(true);

		accessoryPrefabName=name;
		
		if(enableDebug)
			GameDebug.Log("Change accessory to"+newModel.name,gameObject);
	}

	void SetActorHeight() {
		CharacterController cc = MainCharacter.GetInstance().GetComponent<CharacterController>();
		// Only YanShiSan changes the CharacterController, to centre (0, 2.3, 0) and height 4.5;
		// other actors leave its current values in place.
		switch (LocalMode.Instance.playerInfo.Actor)
		{
		case LocalMode.ActorType.XiaoQing:
			
			break;
		case LocalMode.ActorType.YanShiSan:
			cc.center = Vector3.up * 2.3f;
			cc.height = 4.5f;
			break;
		default:
			break;
		}

	}
}
