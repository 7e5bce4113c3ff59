/*
 * Builds a preview character from a mount, knight, weapon and accessory, plus a pet. Requests from
 * the public Change methods, Start or RefreshAvatar only record a pending prefab name. LateUpdate
 * passes each pending name to an async prefab load and clears it, so several requests in one frame
 * collapse to the last. The Do callbacks instantiate the loaded prefab and tear down the old part.
 * They re-seat the dependent parts (weapon and accessory on the knight, accessory around the
 * mount), resync every animator to the root's phase and raise AvatarChanged. A static instance is
 * found lazily and dropped on disable.
 */
using System;
using Growth;
using UnityEngine;

public class PlayerAvatar : MonoBehaviour, ICharacterCustomization {
	/// <summary>
	/// Copied from the knight customization each time a knight model is swapped in.
	/// </summary>
	internal Knight.KnightType knightType;

	public Animator rootAnimator;
	public Transform rootNode;
	public Transform knightNode;
	public Transform mountNode;
	public Transform fxMount;
	public PetController petController;
	/// <summary>
	/// State that SyncAnimation restarts on layer 0 of the root, mount and knight animators.
	/// </summary>
	public string defaultAnimation = "menuwalk01";
	/// <summary>
	/// Names of the current parts; the async change methods overwrite them when a load is
	/// requested, before it completes, and the debug arrows step from them.
	/// </summary>
	public string knightPrefabName;
	public string mountPrefabName;
	public string weaponPrefabName;
	public string accessoryPrefabName;
	/// <summary>
	/// When true, Start takes the initial parts from the player's bag instead of these name fields.
	/// </summary>
	public bool useExternal = false;
	public bool enableDebug = false;
	public bool showDebugGUI = false;
	public Rect windowRect;
	public int windowID;

	internal KnightAnimationController knightAnimationController;
	internal Animator mountAnimator;
	private Vector2 scrollviewPosition;
	private GameObject currentMountModel;
	private GameObject currentKnightModel;
	private WeaponCustomization currentWeaponCustomization = null;
	private AccessoryCustomization currentAccessoryCustomization = null;
	private KnightCustomization currentKnightCustomization = null;
	private MountCustomization currentMountCustomization = null;
	/// <summary>
	/// Set on enable so the next LateUpdate resyncs animation after the object was inactive.
	/// </summary>
	private bool needRefresh = false;

	/// <summary>
	/// Raised after a mount, knight, weapon or accessory model is replaced; not for pets or for
	/// removing the accessory.
	/// </summary>
	public event Action AvatarChanged;

	#region Pending

	/// <summary>
	/// Null means no request; for the accessory an empty string means remove it.
	/// HandlePendingChange consumes and clears all four each frame.
	/// </summary>
	string pendingKnightName;
	string pendingMountName;
	string pendingWeaponName;
	string pendingAccessoryName;

	#endregion

	#region Singleton

	static PlayerAvatar instance;
	/// <summary>
	/// Searches the scene only while nothing is cached; logs and returns null when no PlayerAvatar
	/// is found.
	/// </summary>
	public static PlayerAvatar GetInstance() {
		if (!instance) {
			instance = FindObjectOfType(typeof(PlayerAvatar)) as PlayerAvatar;
			if (!instance)
				GameDebug.Log("Can not find PlayerAvatar instance");
		}

		return instance;
	}

	public static void InvalidInstance() {
		instance = null;
	}

	/// <summary>
	/// Clearing the cache makes the next GetInstance search again, so a disabled avatar is not
	/// handed out.
	/// </summary>
	void OnDisable() {
		instance = null;
	}

	void OnEnable() {
		needRefresh = true;
	}

	#endregion

	/// <summary>
	/// Seeds all four pending names, then forces RefreshAvatar, which may replace weapon, mount and
	/// knight with the equipment index and set the pet; the accessory keeps its seeded value.
	/// </summary>
	private void Start() {
		if (useExternal) {
			pendingMountName = PlayerBagManager.GetInstance().currentMount.modelName;
			pendingKnightName = PlayerBagManager.GetInstance().currentHero.modelName;
			pendingWeaponName = PlayerBagManager.GetInstance().currentWeapon.modelName;
			pendingAccessoryName = PlayerBagManager.GetInstance().currentOrnament.modelName;
		}
		else {
			pendingMountName = mountPrefabName;
			pendingKnightName = knightPrefabName;
			pendingWeaponName = weaponPrefabName;
			pendingAccessoryName = accessoryPrefabName;
		}

		RefreshAvatar(true);
	}

	/// <summary>
	/// The resync runs before pending loads start; each Do callback resyncs again once its model is
	/// in place.
	/// </summary>
	void LateUpdate() {
		if (needRefresh) {
			needRefresh = false;
			SyncAnimation();
		}

		HandlePendingChange();
	}

	/// <summary>
	/// Each part with a pending name gets one load request. DoChangeWeapon uses the knight's
	/// animation controller and customization, so a knight must already be in place when a weapon
	/// load completes.
	/// </summary>
	void HandlePendingChange() {
		if (pendingMountName != null) {
			ChangeMountAsync(pendingMountName);
		}
		if (pendingKnightName != null) {
			ChangeKnightAsync(pendingKnightName);
		}
		if (pendingWeaponName != null) {
			ChangeWeaponAsync(pendingWeaponName);
		}
		if (pendingAccessoryName != null) {
			ChangeAccessoryAsync(pendingAccessoryName);
		}

		pendingKnightName = null;
		pendingMountName = null;
		pendingWeaponName = null;
		pendingAccessoryName = null;
	}

	#region Debug

	/// <summary>
	/// Each row's arrows step through the manager's list by -1 or +1 from the current name, and the
	/// middle button re-requests the current part; all of it goes through the pending path.
	/// </summary>
	void DebugWindow(int id) {
		var cc = CharacterCustomizationManager.GetInstance();

		GUILayout.BeginHorizontal();
		if (GUILayout.Button("<")) {
			ChangeMount(cc.FindMountPrefabName(mountPrefabName, -1));
		}
		if (GUILayout.Button("Change Mount")) {
			ChangeMount(mountPrefabName);
		}
		if (GUILayout.Button(">")) {
			ChangeMount(cc.FindMountPrefabName(mountPrefabName, 1));
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		if (GUILayout.Button("<")) {
			ChangeKnight(cc.FindKnightPrefabName(knightPrefabName, -1));
		}
		if (GUILayout.Button("Change Knight")) {
			ChangeKnight(knightPrefabName);
		}
		if (GUILayout.Button(">")) {
			ChangeKnight(cc.FindKnightPrefabName(knightPrefabName, 1));
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		if (GUILayout.Button("<")) {
			ChangeWeapon(cc.FindWeaponPrefabName(weaponPrefabName, -1));
		}
		if (GUILayout.Button("Change Weapon")) {
			ChangeWeapon(weaponPrefabName);
		}
		if (GUILayout.Button(">")) {
			ChangeWeapon(cc.FindWeaponPrefabName(weaponPrefabName, 1));
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		// Button is evaluated before the name check, so it is always drawn; the check only gates
		// the step when no accessory is set.
		if (GUILayout.Button("<") && !string.IsNullOrEmpty(accessoryPrefabName)) {
			var prefabName = cc.FindAccessoryPrefabName(accessoryPrefabName, -1);
			ChangeAccessory(prefabName);
		}
		if (GUILayout.Button("Toggle Accessory")) {
			if (!string.IsNullOrEmpty(accessoryPrefabName)) {
				ChangeAccessory(null);
			}
			else {
				// Turning the accessory on picks the first listed accessory; turning it off passes
				// null, which ChangeAccessory turns into a removal.
				ChangeAccessory(cc.accessories[0]);
			}
		}
		if (GUILayout.Button(">") && !string.IsNullOrEmpty(accessoryPrefabName)) {
			var prefabName = cc.FindAccessoryPrefabName(accessoryPrefabName, 1);
			ChangeAccessory(prefabName);
		}
		GUILayout.EndHorizontal();

		GUILayout.Label("Current Pet: " + petController.CurrentPet);
		if(GUILayout.Button("Remove Current Pet")) {
			RemovePet();
		}

		GUILayout.Label("Pets");
		scrollviewPosition = GUILayout.BeginScrollView(scrollviewPosition);
		var petManager = PetManager.GetInstance();
		foreach (var pet in petManager.pets) {
			if (GUILayout.Button(pet)) {
				ChangePet(pet);
			}
		}
		GUILayout.EndScrollView();

		GUI.DragWindow();
	}


	#endregion

	/// <summary>
	/// The refresh flag is a bit mask: 0x1 knight, 0x2 mount, 0x4 weapon, 0x8 pet, and forceUpdate
	/// sets all four. Nothing happens without a DataManager, with no bits set, or without an
	/// equipment index. The pet changes at once; the others only become pending. E.g. flag 0x6
	/// queues weapon and mount and leaves knight and pet alone.
	/// </summary>
	public void RefreshAvatar(bool forceUpdate = false) {
		if (DataManager.GetInstance() == null) {
			return;
		}
		
		var flag = DataManager.GetInstance().CheckEquipNeedRefresh();
		if (forceUpdate) {
			flag = 0xf;
		}
		if ((flag & 0xf) == 0) {
			return;
		}

		var index = DataManager.GetInstance().GetEquipmentIndex();
		if (index == null) {
			return;
		}

		if ((flag & 0x8) != 0) {
			var petName = GameConfig.GetInstance().PetName;
			if (!string.IsNullOrEmpty(petName)) {
				ChangePet(petName);
			}
		}

		if ((flag & 0x4) != 0) {
			pendingWeaponName = index.weaponPrefabName;
		}

		if ((flag & 0x2) != 0) {
			pendingMountName = index.mountPrefabName;
		}

		if ((flag & 0x1) != 0) {
			pendingKnightName = index.heroPrefabName;
		}
	}

	/// <summary>
	/// The root's layer-0 phase keeps only the fraction, e.g. normalizedTime 2.3 gives 0.3. Layer 1
	/// of each animator is reset to "New State", then defaultAnimation restarts at that phase, so a
	/// newly attached model moves in step with the root. A missing mount or knight is skipped.
	/// </summary>
	void SyncAnimation() {
		var state = rootAnimator.GetCurrentAnimatorStateInfo(0);
		var time = state.normalizedTime % 1.0f;

		rootAnimator.Play("New State", 1);
		if (mountAnimator) {
			mountAnimator.Play("New State", 1);
		}
		if (knightAnimationController) {
			knightAnimationController.Play("New State", 1);
		}

		rootAnimator.Play(defaultAnimation, 0, time);
		if (mountAnimator) {
			mountAnimator.Play(defaultAnimation, 0, time);
		}
		if (knightAnimationController) {
			knightAnimationController.Play(defaultAnimation, 0, time);
		}
	}

	/// <summary>
	/// Removes first, then adds whatever PetManager returns for the name.
	/// </summary>
	public void ChangePet(string name) {
		RemovePet();
		AddPet(name);
	}

	public void AddPet(string name) {
		var petManager = PetManager.GetInstance();
		var pet = petManager.GetPet(name);

		petController.AddPet(pet);
	}

	public void RemovePet() {
		petController.RemovePet();
	}

	#region Async Procedure

	/// <summary>
	/// A async procedure to change mount model. 
	/// 
	/// Load model -> Instantiate -> Detach old model -> Attach new model
	/// </summary>
	/// <param name="name">the prefab's name that will be loaded.</param>
	void ChangeMountAsync(string name) {
		if (enableDebug) {
			GameDebug.Log("<color=#ff00ffff>ChangeMount " + name + "</color>");
		}

		// Recorded before the load completes, so later requests and the debug arrows already see
		// the new name.
		mountPrefabName = name;

		var cc = CharacterCustomizationManager.GetInstance();
		cc.GetMountPrefabAsync(name, DoChangeMount);
	}

	void ChangeKnightAsync(string name) {
		if (enableDebug) {
			GameDebug.Log("<color=#ff00ffff>ChangeKnight " + name + "</color>");
		}

		knightPrefabName = name;

		var cc = CharacterCustomizationManager.GetInstance();
		cc.GetKnightPrefabAsync(name, DoChangeKnight);
	}

	void ChangeWeaponAsync(string name) {
		if (enableDebug) {
			GameDebug.Log("<color=#ff00ffff>ChangeWeapon " + name + "</color>");
		}

		weaponPrefabName = name;

		var cc = CharacterCustomizationManager.GetInstance();
		cc.GetWeaponPrefabAsync(name, DoChangeWeapon);
	}

	void ChangeAccessoryAsync(string name) {
		if (enableDebug) {
			GameDebug.Log("<color=#ff00ffff>ChangeAccessory " + name + "</color>");
		}

		accessoryPrefabName = name;

		// A null or empty name removes the accessory right away, with no load and no
		// AvatarChanged.
		if (String.IsNullOrEmpty(name)) {
			DestroyAccessory();
			return;
		}

		var cc = CharacterCustomizationManager.GetInstance();
		cc.GetAccessoryPrefabAsync(name, DoChangeAccessory);
	}

	void DoChangeMount(GameObject prefab) {
		// The accessory is detached before the old mount is destroyed and attached again once the
		// new mount is in place.
		var go = (GameObject)Instantiate(prefab);
		if (currentAccessoryCustomization != null) {
			currentAccessoryCustomization.OnDetach(this);
		}

		if (currentMountModel) {
			Destroy(currentMountModel);
			currentMountModel = null;
			mountAnimator = null;
		}

		go.transform.parent = mountNode;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		currentMountModel = go;

		currentMountCustomization = go.GetComponent<MountCustomization>();

		// The rider root moves to this mount's offset and takes its root controller, so the knight
		// follows the mount's layout. The prefab must carry MountCustomization and an Animator, or
		// the accesses below throw.
		rootNode.localPosition = currentMountCustomization.rootOffset;
		rootAnimator.runtimeAnimatorController = currentMountCustomization.rootNodeOverrideController;

		mountAnimator = go.GetComponent<Animator>();
		mountAnimator.runtimeAnimatorController = currentMountCustomization.mountOverrideController;

		if (currentAccessoryCustomization != null) {
			currentAccessoryCustomization.OnAttach(this);
		}

		SyncAnimation();
		if (enableDebug) {
			GameDebug.Log("Change horse model to " + go.name, gameObject);
		}

		if (AvatarChanged != null) {
			AvatarChanged();
		}
	}

	void DoChangeKnight(GameObject prefab) {
		var go = (GameObject) Instantiate(prefab);

		if (currentWeaponCustomization != null) {
			// Unparent the weapon model before the old knight is destroyed, since Destroy takes
			// children with it; it is re-seated on the new knight below.
			currentWeaponCustomization.model.transform.parent = null;
		}

		if (currentAccessoryCustomization != null) {
			currentKnightCustomization.DetachWing(currentAccessoryCustomization);
		}

		if (currentKnightModel) {
			Destroy(currentKnightModel);
			currentKnightModel = null;
			currentKnightCustomization = null;
			knightAnimationController = null;
		}

		currentKnightCustomization = go.GetComponent<KnightCustomization>();

		// Old effects under fxMount are destroyed and the new knight's fxGroup is moved there. It
		// then sits outside the knight model, so destroying the next knight leaves it, and this
		// loop clears it.
		foreach (Transform child in fxMount.transform) {
			Destroy(child.gameObject);
		}
		var fx = currentKnightCustomization.fxGroup.transform;
		fx.parent = fxMount;
		fx.localPosition = Vector3.zero;
		fx.localRotation = Quaternion.identity;

		go.transform.parent = knightNode;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		currentKnightModel = go;

		knightType = currentKnightCustomization.knightType;
		knightAnimationController = go.GetComponent<KnightAnimationController>();

		var redirector = go.GetComponent<EventRedirector>();
		redirector.target = transform;

		knightAnimationController.SetCounterAnimation(currentKnightCustomization.overrideController, currentKnightCustomization.subOverrideControllers);

		// Weapon and accessory carried over from the previous knight are re-seated on the new one.
		if (currentWeaponCustomization != null) {
			currentKnightCustomization.PutWeaponToBack(currentWeaponCustomization.model);
		}

		if (currentAccessoryCustomization != null) {
			currentKnightCustomization.AttachWing(currentAccessoryCustomization);
		}

		SyncAnimation();
		if (enableDebug) {
			GameDebug.Log("Change knight model to " + go.name, gameObject);
		}

		if (AvatarChanged != null) {
			AvatarChanged();
		}
	}

	void DoChangeWeapon(GameObject prefab) {
		var go = (GameObject)Instantiate(prefab);
		// The model is destroyed on its own because it may no longer sit under the weapon object,
		// e.g. after being unparented during a knight swap.
		if (currentWeaponCustomization) {
			if (currentWeaponCustomization.model) {
				Destroy(currentWeaponCustomization.model.gameObject);
			}

			Destroy(currentWeaponCustomization.gameObject);
			currentWeaponCustomization = null;
		}

		// The weapon object stays under the avatar; only its model is handed to the knight.
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;

		var weaponCustomization = go.GetComponent<WeaponCustomization>();

		// The weapon's override controllers go to the knight animator, so this needs a knight
		// already loaded.
		knightAnimationController.SetAnimatorOverrideController(
			weaponCustomization.overrideController, weaponCustomization.subOverrideControllers);

		currentKnightCustomization.PutWeaponToBack(weaponCustomization.model);

		currentWeaponCustomization = weaponCustomization;

		SyncAnimation();
		if (enableDebug) {
			GameDebug.Log("Change weapon model to " + go.name, gameObject);
		}

		if (AvatarChanged != null) {
			AvatarChanged();
		}
	}

	void DoChangeAccessory(GameObject prefab) {
		// Any current accessory is detached and destroyed before the new one is attached.
		DestroyAccessory();

		var go = (GameObject)Instantiate(prefab);
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;

		currentAccessoryCustomization = go.GetComponent<AccessoryCustomization>();
		currentAccessoryCustomization.OnAttach(this);
		currentAccessoryCustomization.SetInGameMode(false);

		if (enableDebug) {
			GameDebug.Log("Change accessory to" + go.name, gameObject);
		}

		if (AvatarChanged != null) {
			AvatarChanged();
		}
	}

	void DestroyAccessory() {
		if (currentAccessoryCustomization != null) {
			currentAccessoryCustomization.OnDetach(this);
			// Model and holder are destroyed separately, as with the weapon, since the model may
			// not sit under the holder.
			Destroy(currentAccessoryCustomization.model.gameObject);
			Destroy(currentAccessoryCustomization.gameObject);
			currentAccessoryCustomization = null;
		}
	}
	#endregion

	// Implemented ICharacteCustomization
	#region ICharacteCustomization

	public WeaponCustomization CurrentWeaponCustomization {
		get { return currentWeaponCustomization; }
	}

	public AccessoryCustomization CurrentAccessoryCustomization {
		get { return currentAccessoryCustomization; }
	}

	public KnightCustomization CurrentKnightCustomization {
		get { return currentKnightCustomization; }
	}

	public MountCustomization CurrentMountCustomization {
		get { return currentMountCustomization; }
	}

	public void ChangeMount(string name) {
		if (enableDebug) {
			GameDebug.Log("<color=cyan>ChangeMountAsync " + name + "</color>");
		}

		// Only records the request; the load starts in the next LateUpdate, and a later call in
		// the same frame replaces this one.
		pendingMountName = name;
	}

	public void ChangeKnight(string name) {
		if (enableDebug) {
			GameDebug.Log("<color=cyan>ChangeKnightAsync " + name + "</color>");
		}

		pendingKnightName = name;
	}

	public void ChangeWeapon(string name) {
		if (enableDebug) {
			GameDebug.Log("<color=cyan>ChangeWeaponAsync " + name + "</color>");
		}
		pendingWeaponName = name;
	}

	public void ChangeAccessory(string name) {
		if (enableDebug) {
			GameDebug.Log("<color=cyan>ChangeAccessoryAsync " + name + "</color>");
		}

		// Null becomes empty so it still counts as a request, which removes the accessory.
		pendingAccessoryName = name ?? String.Empty;
	}
	#endregion

}
