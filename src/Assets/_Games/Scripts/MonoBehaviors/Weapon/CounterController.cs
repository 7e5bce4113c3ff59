/*
 * Runs a timed counter-attack prompt. A trigger collider queues tagged objects ahead of the
 * player. Each valid one becomes a CounterTarget with a sprite, and its own countdown carries it
 * through fade-in, pre-range, in-range, perfect-range, post-range and fade-out. A hierarchical
 * state machine of nested states reads those target states together with the input flag to decide
 * miss, lock and combo. LateUpdate drives everything in a fixed order each frame. Removed targets
 * sit in an ignored dictionary for redetectionDelay seconds, and damage depends on the combo stage
 * and on whether a perfect-range target existed at input.
 */
using UnityEngine;
using System.Collections.Generic;

public class CounterController : MonoBehaviour {
    /// <summary>
    /// Per-target phase. FadeIn and FadeOut are timed by the target's countdown. UpdateRangeState
    /// picks PreRange, InRange, InPerfactRange and PostRange from the time elapsed since PreRange
    /// began. Locked holds the target after a successful input until Attack or CleanTargets changes
    /// it.
    /// </summary>
    public enum TargetState
    {
        None,
        FadeIn,
        FadeOut,
        PreRange,
        InRange,
        InPerfactRange,
        PostRange,
        Locked        
    }

    /// <summary>
    /// Bookkeeping for one detected object: its counter interface, its sprite, and a countdown
    /// whose meaning depends on the state. forceCounterTarget is set for targets re-added during a
    /// combo; it makes them skip the IsCounterTarget test and survive trigger exits.
    /// </summary>
    public class CounterTarget
    {
        private TargetState currentState;
        public GameObject gameObject;
        public ICounterTarget target;
        public float countdown;
        public CounterSprite sprite;
        /// <summary>
        /// Offset from the target's transform to its sprite, computed once when the target is
        /// added, so the sprite tracks the target's center plus spriteOffset.
        /// </summary>
        public Vector3 positionOffset;
        public bool forceCounterTarget;

        public TargetState State
        {
            get { return currentState; }
            // Setting the state also toggles sprite visibility. PreRange and FadeOut hide icon and
            // circle, PostRange shows only the circle, and InRange, InPerfactRange and Locked show
            // both. FadeIn and None leave the sprite untouched, which matters because
            // AddCounterTarget enters FadeIn before the sprite is assigned.
            set
            {
                if (value == TargetState.PreRange)
                {
                    sprite.SetIconEnabled(false);
                    sprite.SetCircleEnabled(false);
                }
                else if (value == TargetState.InRange || value == TargetState.InPerfactRange || value == TargetState.Locked)
                {
                    sprite.SetIconEnabled(true);
                    sprite.SetCircleEnabled(true);
                }
                else if (value == TargetState.PostRange)
                {
                    sprite.SetIconEnabled(false);
                    sprite.SetCircleEnabled(true);
                }
                else if (value == TargetState.FadeOut)
                {
                    sprite.SetIconEnabled(false);
                    sprite.SetCircleEnabled(false);
                }

                currentState = value;
            }
        }

        /// <summary>
        /// Use this instead of the State setter when the new phase is timed. It resets countdown,
        /// which UpdateCounterTargets and UpdateRangeState decrement every frame.
        /// </summary>
        public void ChangeState(TargetState newState, float time)
        {
            this.State = newState;
            countdown = time;
        }
    }



    /// <summary>
    /// Entry for an object recently dropped as a counter target. While the timer is not yet
    /// negative, AddCounterTarget skips the object unless forced.
    /// </summary>
    public class IgnoredTarget
    {
        public GameObject gameObject;
        public float timer;
    }

    public MainCharacter mainCharacter;

    // Detection Time Range
    public Vector2 detectionTimeRange;

    // Perfect Time Range
    public Vector2 perfectTimeRange;

    // For rapid-fire toggle induced accidental triggering
    public float inputProtectionTime;

    public GameObject iconChangeFxPrefab;
    public GameObject inputFxPrefab;
    public GameObject hitPrefab;
    public GameObject tipSfx;
    public Vector2 scaleRange;
    public Vector3 spriteOffset;
    public GameObject spritePrefab;

    public bool enableDebug;
    public int windowID;
    public bool showName;

    /// <summary>
    /// Set by SetInput and cleared at the end of every LateUpdate, so the states see a press only
    /// in the frame it arrived.
    /// </summary>
    internal bool inputFlag;
    public bool showGUI;
    private Rect windowRect;

    /// <summary>
    /// Number of successful locks in the current chain. It is reset to 0 in IdleState and MissState
    /// and incremented when LockState starts, so the first counter runs at 1 and the chain ends
    /// once it reaches 3.
    /// </summary>
    public int CounterComboStage
    {
        get
        {
            return counterComboStage;
        }
    }

    public Dictionary<GameObject, CounterTarget> TargetDictionary
    {
        get
        {
            return counterTargetDictionary;
        }
    }

    public bool IsWaitingInput
    {
        get
        {
            // Compares against the string the states are registered and switched by, so renaming
            // that state breaks this check.
            return hsm.CurrentStateName == "WaitInputState";
        }
    }

    public bool CounterEnabled
    {
        get
        {
            // True only when the player's situation allows a counter and at least one target is
            // past its fade-in and not fading out. IdleState uses this to start a round.
            if (!CheckPrecondition())
                return false;
            return HasValidCounterTarget();
        }
    }

    public bool EnableHint
    {
        get
        {
            return enableHint;
        }
        set
        {
            enableHint = value;
        }
    }

    // states

    Dictionary<GameObject, CounterTarget> counterTargetDictionary;
    /// <summary>
    /// Objects recently removed as counter targets, each with a countdown of redetectionDelay
    /// seconds. UpdateIgnoredTargets drops expired or destroyed entries.
    /// </summary>
    Dictionary<GameObject, IgnoredTarget> ignoredTargetDictionary;
    List<GameObject> targetList;                 // Target in detection range
    /// <summary>
    /// Shared scratch list for deferring removals, because the dictionaries and lists cannot be
    /// changed while they are being enumerated. Every user clears it after use.
    /// </summary>
    List<GameObject> pendingList;
    /// <summary>
    /// Targets that survived a lock and support combos. RebuildCounterTargets fills it, and
    /// ComboWaitState consumes and clears it.
    /// </summary>
    List<GameObject> aliveTargetList;
    /// <summary>
    /// Frame time used by every timer in this class; it is zero while the level is paused.
    /// </summary>
    float deltaTime;

    int counterComboStage; 
    /// <summary>
    /// Recomputed each WaitInputState frame as whether any target is in the perfect window.
    /// GetDamagePoint and LockState read it, and it is cleared when LockState exits.
    /// </summary>
    bool perfectCounter;
    /// <summary>
    /// Cached result of CheckPrecondition, taken just before each state machine update. The states
    /// scan for new targets only while it holds.
    /// </summary>
    bool currentPrecondition;
    bool previousCounterEnabled;
	/// <summary>
	/// Cleared on entering LockState and set by Attack or AttackTargets. LockState treats it as
	/// proof that the counter hit.
	/// </summary>
	bool attackFlag;

	/// <summary>
	/// Also the length of each target's range phase. PreRange starts with this countdown and the
	/// target fades out when it runs out, so the detection window must end within it.
	/// </summary>
	public float validTime = 1.0f; // WaitInputState
	public float missCooldown = 2.0f; // MissState
	public float lockTime = 1.0f; // LockState; // Input timeout
	/// <summary>
	/// Seconds a removed target stays in the ignored dictionary before it can be detected again.
	/// </summary>
	public float redetectionDelay = 1.0f;
	public float fadeInTime = .2f;
	public float fadeOutTime = .5f;
	public float hintDuration = 1.0f;
	/// <summary>
	/// Minimum pause in ComboWaitState before surviving targets are re-added for the next combo
	/// stage.
	/// </summary>
	public float comboWaitTime = .5f;

    [Header("View")]
    public Color inRangeColor = Color.yellow;
    public Color inPerfectRangeColor = Color.green;


    public Color outOfRangeColor = Color.red;
    [Header("Debug Window")]

    public int unitWidth = 100;
    public int windowHeight = 120;
    public Vector2 margin = new Vector2(20, 20);

    HierarchicalStateMachine hsm;

    static Dictionary<string, int> uw;

    bool enableHint = true;

    /// <summary>
    /// Checks that the windows nest: detection ends within validTime, perfect lies inside
    /// detection, and input protection ends no later than detection begins. For example, detection
    /// (0.3, 0.8), perfect (0.5, 0.6), validTime 1 and protection 0.2 pass. A violation is only
    /// logged and initialization continues. The states are then registered and the machine starts
    /// in IdleState.
    /// </summary>
    void Awake()
    {
        if (detectionTimeRange.x > detectionTimeRange.y || perfectTimeRange.x > perfectTimeRange.y ||
            perfectTimeRange.x < detectionTimeRange.x || perfectTimeRange.y > detectionTimeRange.y ||
            detectionTimeRange.y > validTime || inputProtectionTime > detectionTimeRange.x)
        {
            GameDebug.LogError("Invalid time parameters");

        }
        counterTargetDictionary = new Dictionary<GameObject, CounterTarget>();
        ignoredTargetDictionary = new Dictionary<GameObject, IgnoredTarget>();
        targetList = new List<GameObject>();
        pendingList = new List<GameObject>();
        aliveTargetList = new List<GameObject>();

        // Each state gets this controller as owner and reads its private fields directly.
        // ChangeState calls refer to the states by the strings matching their class names.
        hsm = new HierarchicalStateMachine(enableDebug, gameObject);
        List<IState> states = new List<IState>();
        states.Add(new IdleState(this, hsm));
        states.Add(new TargetEnterState(this, hsm));
        states.Add(new WaitInputState(this, hsm));
        states.Add(new MissState(this, hsm));
        states.Add(new LockState(this, hsm));
        states.Add(new ComboWaitState(this, hsm));

        hsm.Init(states, "IdleState");
    }

    /// <summary>
    /// Drops every counter target and its sprite and returns to IdleState without fading. The
    /// ignored dictionary and aliveTargetList keep their contents.
    /// </summary>
    public void ResetCounter()
    {
        foreach (KeyValuePair<GameObject, CounterTarget> kvp in counterTargetDictionary)
        {
            Destroy(kvp.Value.sprite.gameObject);
        }
        currentPrecondition = false;
        counterTargetDictionary.Clear();
        targetList.Clear();
        pendingList.Clear();
        hsm.ChangeState("IdleState");
    }

    /// <summary>
    /// Allows a counter only while all of these hold: the boost controller is in MoveState, the
    /// knight is idle or attacking, and the player is not dashing, floating or dead. No skill may
    /// be active, the knight must not already be countering, and the character must be in
    /// MoveState, JumpState or FallingState. The first failed check returns false.
    /// </summary>
    public bool CheckPrecondition()
    {
        // not boost
        if (mainCharacter.BoostController.CurrentStateName != "MoveState")
            return false;
        // Normal attack
        if (mainCharacter.knight.CurrentStateName != "IdleState" && !mainCharacter.knight.IsAttacking)
            return false;

        // Not dashing
        if (mainCharacter.IsDashing || mainCharacter.InFloatState || mainCharacter.IsDead)
            return false;

        if (mainCharacter.skillController.SkillEnabled)
            return false;

        // Didn't counter
        if (mainCharacter.knight.InCounterState)
            return false;

        // Not jump to down floor
        if (mainCharacter.CurrentStateName != "MoveState" && mainCharacter.CurrentStateName != "JumpState" && mainCharacter.CurrentStateName != "FallingState")
            return false;

        return true;
    }

    /// <summary>
    /// Counts targets outside FadeIn and FadeOut. A freshly detected target therefore enables the
    /// counter only once its fade-in countdown has passed and it reaches PreRange.
    /// </summary>
    bool HasValidCounterTarget()
    {
        int num = 0;
        foreach (KeyValuePair<GameObject, CounterTarget> kvp in counterTargetDictionary)
        {
            CounterTarget target = kvp.Value;
            if (target.State == TargetState.FadeOut || target.State == TargetState.FadeIn)
                continue;

            num++;
        }
        return num != 0;
    }

    /// <summary>
    /// IMGUI window body listing the machine's current state and each tracked target's state. Each
    /// entry is prefixed with the object's name when showName is set.
    /// </summary>
    void StateInfoWindow(int windowID)
    {
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        GUILayout.Label("State: ");
        GUILayout.Label(hsm.CurrentStateName);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        foreach (KeyValuePair<GameObject, CounterTarget> kvp in counterTargetDictionary)
        {
            CounterTarget target = kvp.Value;
            if (showName)
            {
                string name = string.Format("{0}: {1}", target.gameObject.name, target.State.ToString());
                GUILayout.Box(name);
            }
            else
            {
                GUILayout.Box(target.State.ToString());
            }
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }
    /// <summary>
    /// Order matters. Stale and out-of-range targets are dropped first, then target timers advance
    /// and ignore timers expire, and only then does the state machine read the fresh target states.
    /// The input flag is cleared last, so a press set during Update reaches this frame's state
    /// update.
    /// </summary>
    void LateUpdate()
    {
        if (LevelStateMachine.GetInstance().IsPaused)
            deltaTime = 0f;
        else
            deltaTime = Time.unscaledDeltaTime;

        RemoveInvalidTarget();
        UpdateCounterTargets();
        UpdateIgnoredTargets();
        UpdateState();

        inputFlag = false;
    }

    /// <summary>
    /// Queues in targetList only colliders tagged Enemy or CounterTarget that are at or ahead of
    /// the player on x. They become counter targets later, when a state calls ScanTargetList.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Enemy") && !other.CompareTag("CounterTarget"))
            return;

        // Check if in front of player
        float position = mainCharacter.transform.position.x;
        if (other.transform.position.x < position)
            return;

        if(!targetList.Contains(other.gameObject))
            targetList.Add(other.gameObject);
    }
    /// <summary>
    /// Leaving the trigger removes the object from targetList and fades out its counter target,
    /// unless that target was force-added during a combo.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Enemy") && !other.CompareTag("CounterTarget"))
            return;
        if (targetList.Contains(other.gameObject))
            targetList.Remove(other.gameObject);
        CounterTarget target = FindCounterTarget(other.gameObject);
        if (target == null || target.forceCounterTarget)
            return;
        FadeOutTarget(target);
    }

    /// <summary>
    /// A target still fading in is removed at once and goes into the ignored dictionary. Any other
    /// state except FadeOut starts a fadeOutTime countdown, and a target already fading out keeps
    /// its running countdown.
    /// </summary>
    void FadeOutTarget(CounterTarget target)
    {
        if (target.State == TargetState.FadeIn)
            RemoveCounterTarget(target.gameObject);
        else if (target.State != TargetState.FadeOut)
		{
            target.ChangeState(TargetState.FadeOut, fadeOutTime);
		}
    }
    /// <summary>
    ///  Scan the target within the range, and check if they are new.
    /// </summary>
    void ScanTargetList()
    {
        foreach (GameObject target in targetList)
        {
            AddCounterTarget(target);
        }
    }

    /// <summary>
    /// Accepts only objects tagged Enemy or CounterTarget that expose ICounterTarget, report
    /// IsCounterTarget and are not ignored. forceAdd skips the IsCounterTarget test, clears any
    /// ignored entry and marks the target forced. An object already tracked is left as it is. The
    /// new target starts in FadeIn for fadeInTime, with a sprite parented under this controller.
    /// </summary>
    public void AddCounterTarget(GameObject target, bool forceAdd = false)
    {
        if (counterTargetDictionary.ContainsKey(target))
            return;

        // Check if the target is valid
        ICounterTarget counterTarget = null;
        if (target.CompareTag("Enemy") || target.CompareTag("CounterTarget"))
        {
            counterTarget = GameHelper.GetInterface<ICounterTarget>(target);
            if (counterTarget == null)
                return;
            else
            {
                if (!counterTarget.IsCounterTarget && !forceAdd)
                    return;
            }
        }
        else
            return;

        if (ignoredTargetDictionary.ContainsKey(target))
        {
            if(forceAdd)
                ignoredTargetDictionary.Remove(target);
            else
                return;    
        }

        CounterTarget ct = new CounterTarget();
        if(forceAdd)
            ct.forceCounterTarget = true;
        ct.gameObject = target;
        ct.target = counterTarget;
        ct.ChangeState(TargetState.FadeIn, fadeInTime);

        GameObject spriteObj = Instantiate(spritePrefab);
        spriteObj.transform.parent = transform;
        ct.sprite = spriteObj.GetComponent<CounterSprite>();

        // Stored relative to the transform so UpdateCounterTargets can place the sprite each frame
        // with one addition. For example, a center 1 unit above the pivot plus spriteOffset (0,
        // 0.5, 0) gives an offset of (0, 1.5, 0).
        ct.positionOffset = GameHelper.GetCenterPoint(target) - target.transform.position + spriteOffset;
        counterTargetDictionary.Add(ct.gameObject, ct);
    }

    /// <summary>
    /// Removes the target immediately, destroys its sprite and starts a redetectionDelay ignore
    /// period, so the next scan does not re-add the same object. The object must currently be
    /// tracked.
    /// </summary>
    public void RemoveCounterTarget(GameObject target)
    {
        CounterTarget ct = FindCounterTarget(target);

        Destroy(ct.sprite.gameObject);
        counterTargetDictionary.Remove(target);

        IgnoredTarget it = new IgnoredTarget();
        it.gameObject = target;
        it.timer = redetectionDelay;
        ignoredTargetDictionary.Add(target, it);
    }

    /// <summary>
    /// Works in three passes that share pendingList. Destroyed or inactive objects leave
    /// targetList. Destroyed or inactive counter targets are removed outright. Finally, targets now
    /// behind the player (unless Locked) and targetList objects whose collider bounds no longer
    /// touch this trigger leave targetList and fade out. This last pass calls FadeOutTarget
    /// directly, so forced targets fade here as well.
    /// </summary>
    void RemoveInvalidTarget()
    {
        // target which is destroyed
        foreach (GameObject target in targetList)
        {
            // Comparing with null also catches destroyed objects, because Unity's equality
            // operator treats them as null.
            if (target == null || !target.activeSelf)
                pendingList.Add(target);
        }

        if (pendingList.Count > 0)
        {
            foreach (GameObject gameObj in pendingList)
            {
                targetList.Remove(gameObj);
            }
            pendingList.Clear();
        }

        foreach (KeyValuePair<GameObject, CounterTarget> kvp in counterTargetDictionary)
        {
            if (kvp.Key == null || !kvp.Key.activeSelf)
                pendingList.Add(kvp.Key);
        }

        if (pendingList.Count > 0)
        {
	        foreach (GameObject gameObj in pendingList)
	        {
	            RemoveCounterTarget(gameObj);
	        }
	        pendingList.Clear();
	    }

        float position = mainCharacter.transform.position.x;

        // target at behind player
        foreach (KeyValuePair<GameObject, CounterTarget> kvp in counterTargetDictionary)
        {
            GameObject target = kvp.Value.gameObject;
            if (target.transform.position.x >= position)
                continue;
            if (kvp.Value.State == TargetState.Locked)
                continue;
            pendingList.Add(kvp.Key);
        }

        // target out of detection range
        var bounds = GetComponent<Collider>().bounds;

        foreach (GameObject target in targetList)
        {
            if (bounds.Intersects(target.GetComponent<Collider>().bounds))
                continue;
            if (pendingList.Contains(target))
                continue;
            pendingList.Add(target);
        }

        if (pendingList.Count > 0)
        {
            foreach (GameObject target in pendingList)
            {
                targetList.Remove(target);
                CounterTarget ct = FindCounterTarget(target);
                if (ct != null)
                    FadeOutTarget(ct);
            }
            pendingList.Clear();
        }
    }

    /// <summary>
    /// Advances each target's timer. FadeIn ends by entering PreRange with a validTime countdown,
    /// range states go through UpdateRangeState, FadeOut ends in removal, and Locked targets hold
    /// their countdown. The sprite follows its target every frame in every state. Removals are
    /// collected and applied after the loop.
    /// </summary>
    void UpdateCounterTargets()
    {
        foreach (KeyValuePair<GameObject, CounterTarget> kvp in counterTargetDictionary)
        {
            CounterTarget target = kvp.Value;
            if (target.State == TargetState.FadeIn)
            {
                target.countdown -= deltaTime;
                // The strictly-negative test lets a target run slightly past its countdown. With
                // fadeInTime 0.2 and 0.016 s frames, it reaches PreRange on the 13th frame.
                if (target.countdown < 0)
                    target.ChangeState(TargetState.PreRange, validTime);
            }
            else if (target.State == TargetState.PreRange ||
                target.State == TargetState.InRange ||
                target.State == TargetState.PostRange ||
                target.State == TargetState.InPerfactRange)
            {
                UpdateRangeState(target);
            }
            else if (target.State == TargetState.FadeOut)
            {
                target.countdown -= deltaTime;
                if (target.countdown < 0)
                    pendingList.Add(target.gameObject);
            }
            else if (target.State == TargetState.Locked)
            {
            }
            target.sprite.transform.position = target.gameObject.transform.position + target.positionOffset;
        }

        if (pendingList.Count > 0)
        {
            foreach (GameObject targetObj in pendingList)
            {
                RemoveCounterTarget(targetObj);
            }
            pendingList.Clear();
        }
    }

    // For pre, in, post range
    void UpdateRangeState(CounterTarget target)
    {
        // A target that stops reporting IsCounterTarget mid-window fades out, unless it was
        // force-added.
        if (target.target != null && !target.target.IsCounterTarget && !target.forceCounterTarget)
        {
            target.ChangeState(TargetState.FadeOut, fadeOutTime);
            return;
        }

        // scale
        target.countdown -= deltaTime;

        float elapsedTime = validTime - target.countdown;
        // Normalized progress from 0 to 1, used only for the circle scale.
        float value = Mathf.Clamp01(elapsedTime / validTime);

        bool inRange = elapsedTime >= detectionTimeRange.x && elapsedTime <= detectionTimeRange.y;
        bool inPerfectRange = elapsedTime >= perfectTimeRange.x && elapsedTime <= perfectTimeRange.y;

        if (target.State == TargetState.PreRange)
        {
            if (inRange)
            {
                if (inPerfectRange)
                {
                    target.State = TargetState.InPerfactRange;
                    target.sprite.SetCircleColor(inPerfectRangeColor);
                }
                else
                {
                    target.State = TargetState.InRange;
                    target.sprite.SetCircleColor(inRangeColor);
                }
                GameObject inputFx = ParticleManager.GetInstance().CreateFx(iconChangeFxPrefab, "Attack");
                if (inputFx != null)
                {
                    inputFx.transform.position += target.sprite.transform.position;
                    inputFx.transform.parent = target.sprite.transform;
                }
            }
        }
        else if (target.State == TargetState.InRange)
        {
            if (inPerfectRange)
            {
                target.State = TargetState.InPerfactRange;
                target.sprite.SetCircleColor(inPerfectRangeColor);
            }
            else if (!inRange)
            {
                target.State = TargetState.PostRange;
                target.sprite.SetCircleColor(outOfRangeColor);
            }
        }
        else if (target.State == TargetState.InPerfactRange)
        {
            if (!inPerfectRange)
            {
                if (!inRange)
                {
                    target.State = TargetState.PostRange;
                    target.sprite.SetCircleColor(outOfRangeColor);
                }
                else
                {
                    target.State = TargetState.InRange;
                    target.sprite.SetCircleColor(inRangeColor);
                }
            }
        }

        if (target.State == TargetState.PostRange || target.State == TargetState.InRange || target.State == TargetState.InPerfactRange)
        {
            // Circle scale grows linearly from scaleRange.x to scaleRange.y over validTime;
            // scaleRange (2, 1) at 0.4 s of 1 s gives 1.6. PreRange circles are hidden and are not
            // scaled.
            Vector3 scale = Mathf.Lerp(scaleRange.x, scaleRange.y, value) * Vector3.one;
            target.sprite.circle.transform.localScale = scale;
        }

        // Checked after the state update, so the final frame still classifies the target before it
        // fades.
        if (target.countdown < 0)
        {
            target.ChangeState(TargetState.FadeOut, fadeOutTime);
        }
    }

    /// <summary>
    /// Caches the precondition before the state machine update, so every state sees one value per
    /// frame.
    /// </summary>
    void UpdateState()
    {
        currentPrecondition = CheckPrecondition();
        hsm.Update();
    }

    /// <summary>
    /// Counts down each ignore entry and drops it when its timer goes negative or its object is
    /// destroyed or inactive, which makes the object detectable again.
    /// </summary>
    void UpdateIgnoredTargets()
    {
        foreach (KeyValuePair<GameObject, IgnoredTarget> kvp in ignoredTargetDictionary)
        {
            if (kvp.Key == null || !kvp.Key.activeSelf)
            {
                pendingList.Add(kvp.Key);
                continue;
            }
            kvp.Value.timer -= deltaTime;
            if(kvp.Value.timer < 0)
            {
                pendingList.Add(kvp.Key);
            }
        }

        if (pendingList.Count > 0)
        {
            foreach (GameObject target in pendingList)
            {
                ignoredTargetDictionary.Remove(target);
            }
            pendingList.Clear();
        }
    }

    /// <summary>
    /// Called for the player's counter press; the next LateUpdate consumes the flag.
    /// </summary>
    public void SetInput()
    {
        inputFlag = true;
    }

    public CounterTarget FindCounterTarget(GameObject target)
    {
        if (counterTargetDictionary.ContainsKey(target))
        {
            return counterTargetDictionary[target];
        }
        return null;
    }

    /// <summary>
    /// Locks only targets in InRange or InPerfactRange, parenting an input effect to each one's
    /// sprite. PreRange and PostRange targets keep timing out normally.
    /// </summary>
    public void LockTargets()
    {
        if (enableDebug)
            GameDebug.Log("LockTargets");
        // play fx
        foreach (KeyValuePair<GameObject, CounterTarget> kvp in counterTargetDictionary)
        {
            CounterTarget target = kvp.Value;
            if (target.State == TargetState.InRange || target.State == TargetState.InPerfactRange)
            {
                GameObject inputFx = ParticleManager.GetInstance().CreateFx(inputFxPrefab, "Attack");
                if (inputFx != null)
                {
                    inputFx.transform.position += target.sprite.transform.position;
                    inputFx.transform.parent = target.sprite.transform;
                }

                target.State = TargetState.Locked;
            }
        }
    }

    /// <summary>
    /// Ends the current round. FadeIn targets are removed at once and go into the ignored
    /// dictionary, and every target not already fading out starts a fadeOutTime fade.
    /// </summary>
    public void CleanTargets()
    {
        if (enableDebug)
            GameDebug.Log("CleanTargets");
        foreach (KeyValuePair<GameObject, CounterTarget> kvp in counterTargetDictionary)
        {
            CounterTarget target = kvp.Value;
            if (target.State == TargetState.FadeOut)
                continue;
            if (target.State == TargetState.FadeIn)
            {
                pendingList.Add(target.gameObject);
                continue;
            }
            if (target.State != TargetState.FadeOut)
            {
                target.ChangeState(TargetState.FadeOut, fadeOutTime);
            }
        }
        if (pendingList.Count > 0)
        {
            foreach (GameObject target in pendingList)
            {
                RemoveCounterTarget(target);
            }
            pendingList.Clear();
        }
    }

    /// <summary>
    /// Damages the given objects, skipping destroyed or inactive ones, then clears all counter
    /// targets and sets attackFlag so LockState reports a hit. The parameter shadows the targetList
    /// field.
    /// </summary>
    public void AttackTargets(List<GameObject> targetList)
    {
        if (enableDebug)
            GameDebug.Log("AttackTargets");



        if (AudioManager.GetInstance())
            AudioManager.GetInstance().PlayAudio("QTE");

        // Damage is chosen once for the whole volley, from the current combo stage and the perfect
        // flag.
        float damagePoint = GetDamagePoint();

        foreach (GameObject target in targetList)
        {
            if (target == null || !target.activeSelf)
                continue;
            Attack(target, damagePoint);
        }
        CleanTargets();

        attackFlag = true;
    }

    /// <summary>
    /// Keeps for the next combo stage the targets that are still active, are not dead enemies and
    /// support counter combos, then clears all current targets. Returns whether any target
    /// survived.
    /// </summary>
    public bool RebuildCounterTargets()
    {
        if (enableDebug)
            GameDebug.Log("ResetCounterTargets");

        targetList.Clear();
        pendingList.Clear();

        foreach (KeyValuePair<GameObject, CounterTarget> kvp in counterTargetDictionary)
        {
            CounterTarget target = kvp.Value;
            if (target.gameObject == null || !target.gameObject.activeSelf)
                continue;
            BaseEnemy enemy = target.gameObject.GetComponent<BaseEnemy>();
            if(enemy && enemy.IsDead)
                continue;
            // target.target needs no null check here, because AddCounterTarget rejects objects
            // without ICounterTarget.
            if (!target.target.SupportCounterCombo)
                continue;

            aliveTargetList.Add(target.gameObject);
        }
        CleanTargets();
        return aliveTargetList.Count != 0;
    }

    /// <summary>
    /// Puts every tracked target straight into InRange with a countdown of detectionTimeRange.y,
    /// skipping any fade-in. UpdateRangeState then measures its elapsed time as validTime minus
    /// that value.
    /// </summary>
    public void SetTargetInRange()
    {
        foreach (KeyValuePair<GameObject, CounterTarget> kvp in counterTargetDictionary)
        {
            CounterTarget target = kvp.Value;

            target.ChangeState(TargetState.InRange, detectionTimeRange.y);
        }
    }

    #region Attack
    /// <summary>
    /// Counter hit from the character. It first prunes stale targets, then damages every target
    /// that is in range or locked, switching each to InRange with a fadeOutTime countdown. It also
    /// damages objects in targetList that never became counter targets. Setting attackFlag lets
    /// LockState end as a hit.
    /// </summary>
    public void Attack()
    {
        if (enableDebug)
            GameDebug.Log("Attack");
        RemoveInvalidTarget();
        float damagePoint = GetDamagePoint();
        foreach (KeyValuePair<GameObject, CounterTarget> kvp in counterTargetDictionary)
        {
            CounterTarget target = kvp.Value;
            if (target.State == TargetState.InRange || target.State == TargetState.InPerfactRange || target.State == TargetState.Locked)
            {
                // Locked state anyway
                target.ChangeState(TargetState.InRange, fadeOutTime);
                Attack(kvp.Key, damagePoint);
            }
        }

        // Outside
        foreach (GameObject target in targetList)
        {
            if (counterTargetDictionary.ContainsKey(target))
                continue;
            Attack(target, damagePoint);
        }

        attackFlag = true;
    }

    /// <summary>
    /// Spawns the hit effect at the target's center, builds CounterAttack damage and lets
    /// AttackHelper apply any critical roll. SendMessage delivers the damage, and objects without a
    /// Damage method are skipped silently.
    /// </summary>
    void Attack(GameObject target, float damagePoint)
    {
        if (enableDebug)
            GameDebug.Log("Counter attack " + target, gameObject);

        // Fx
        if (hitPrefab)
        {
            GameObject attackFx = ParticleManager.GetInstance().CreateFx(hitPrefab, "Attack");
            if (attackFx != null)
            {
                Vector3 targetPos = GameHelper.GetCenterPoint(target);
                // Adding rather than assigning keeps the effect's spawned position as an offset
                // from the target's center.
                attackFx.transform.position += targetPos;
            }
        }

        DamageArgs args = new DamageArgs(DamageType.CounterAttack, damagePoint);
        AttackHelper.CalculateCriticalAttack(args);
        target.SendMessage("Damage", args, SendMessageOptions.DontRequireReceiver);
    }
    #endregion

    /// <summary>
    /// Plays only the three counter-stage clips and ignores any other name. Each clip also triggers
    /// a voice line chosen by the sex in the local player's actor config; other sex values play no
    /// voice.
    /// </summary>
    public void PlaySfx(string audioName)
    {
        if (string.IsNullOrEmpty(audioName))
            return;
        if (audioName == "CounterA" || audioName == "CounterB" || audioName == "CounterC")
        {
            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio(audioName);

                int actor = (int)LocalMode.Instance.playerInfo.Actor;
                string sex = ActorConfigHelper.Instance.Get((uint)actor).Sex;
                switch (sex)
                {
                    case "man":
                        BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.man_baoji);
                        break;
                    case "woman":
                        BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.G_baoji);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Lifts any ignore period and queues the object, so the next scan can add it even if it was
    /// just removed.
    /// </summary>
    public void EnableTarget(GameObject target)
    {
        if (ignoredTargetDictionary.ContainsKey(target))
            ignoredTargetDictionary.Remove(target);
        if (!targetList.Contains(target))
            targetList.Add(target);
    }

    public void AddTargetToTargetList(GameObject target)
    {
        if (targetList.Contains(target))
            return;
        targetList.Add(target);
    }

    /// <summary>
    /// Shows a hint that turns itself off after hintDuration, unless hints are disabled through
    /// EnableHint.
    /// </summary>
    public void ShowHint(string name)
    {
        if (enableHint)
        {
            HintGUI.GetInstance().SetAutoDisableHint(name, true, hintDuration);
        }
    }

    /// <summary>
    /// Applies QTEPerfectStatus only when the player has a QTEIncrease skill effect. The callback
    /// copies that effect's duration and value into the status's duration and attack scale.
    /// </summary>
    public void AddQTEPerfectStatus()
    {
        DataManager dataManager = DataManager.GetInstance();
        if (!dataManager)
            return;
        DataManager.PlayerInfo info = dataManager.playerInfo;
        if (info == null)
            return;
        if (info.HasSkillEffectType(SkillEffectType.QTEIncrease))
        {
            CharacterStatusManager.GetInstance().AddStatusEffectToTarget("QTEPerfectStatus", (statusEffect) =>
            {
                QTEPerfectStatus qteStatus = statusEffect as QTEPerfectStatus;
                if (qteStatus != null)
                {
                    SkillObj.SkillEffectValeUnit unit = info.GetSkillEffectUnit(SkillEffectType.QTEIncrease);
                    qteStatus.statusDuration.value = unit.duration;
                    qteStatus.attackScale = unit.value;
                }
            }, true);
        }
    }

    /// <summary>
    /// Same removal as OnTriggerExit, for callers outside the physics callbacks.
    /// </summary>
    public void RemoveTargetFromTargetList(GameObject targetObj)
    {
        if (targetList.Contains(targetObj)) {
            targetList.Remove(targetObj);
        }
        CounterTarget ct = FindCounterTarget(targetObj);
        if (ct == null || ct.forceCounterTarget)
            return;
        FadeOutTarget(ct);
    }

    /// <summary>
    /// Chooses config damage by combo stage: 0 and 1 use the A values, 2 the B values and 3 the C
    /// values; any other stage leaves both at 0. For example, stage 2 with a perfect-range target
    /// returns PerfectCounterBAttack. Without a GameConfig it returns 0.
    /// </summary>
    public float GetDamagePoint()
    {
        float perfectDamage = 0;
        float normalDamage = 0;
        GameConfig config = GameConfig.GetInstance();
        if (config == null)
        {
            return 0f;
        }
        switch (counterComboStage)
        {
            case 0:
            case 1:
                perfectDamage = config.PerfectCounterAAttack;
                normalDamage = config.NormalCounterAAttack;
                break;
            case 2:
                perfectDamage = config.PerfectCounterBAttack;
                normalDamage = config.NormalCounterBAttack;
                break;
            case 3:
                perfectDamage = config.PerfectCounterCAttack;
                normalDamage = config.NormalCounterCAttack;
                break;
        }

        if (perfectCounter)
            return perfectDamage;
        else
            return normalDamage;
    }

    #region internal state
    /// <summary>
    /// Resting state. It resets the combo, scans for new targets while the precondition holds, and
    /// moves to TargetEnterState as soon as CounterEnabled reports a target past its fade-in.
    /// </summary>
    class IdleState : State<CounterController>
    {
        public IdleState(CounterController owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.counterComboStage = 0;
        }

        public override void Update()
        {
            if (owner.currentPrecondition)
            {
                owner.ScanTargetList();
            }

            bool isCounterEnabled = owner.CounterEnabled;

            if (isCounterEnabled)
            {
                hsm.ChangeState("TargetEnterState");
            }
        }
    }

    /// <summary>
    /// Opens a counter round by starting the slowdown and playing the tip sound, then ignores input
    /// for inputProtectionTime. A press after that but before detectionTimeRange.x counts as a
    /// miss. Once the timer reaches detectionTimeRange.x, control passes to WaitInputState. This
    /// timer is separate from each target's countdown.
    /// </summary>
    class TargetEnterState : State<CounterController>
    {
        float timer;

        public TargetEnterState(CounterController owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0;
            owner.mainCharacter.counterTimeController.StartSlowdown();
            if (owner.tipSfx && owner.tipSfx.activeSelf)
            {
                owner.tipSfx.GetComponent<AudioSource>().Play();
            }
        }

        public override void Update()
        {
            if (owner.currentPrecondition)
            {
                owner.ScanTargetList();
            }

            // With protection 0.2 and detection start 0.3, a press at 0.1 s is dropped, a press at
            // 0.25 s misses, and at 0.3 s the round moves to waiting.
            timer += owner.deltaTime;

            if (owner.inputFlag && timer >= owner.inputProtectionTime)
            {
                hsm.ChangeState("MissState");
                return;
            }

            if (timer >= owner.detectionTimeRange.x)
            {
                hsm.ChangeState("WaitInputState");
                return;
            }
        }
    }

    /// <summary>
    /// Reads all target states each frame. On a press, if any target is in range or perfect range,
    /// the targets lock, the knight starts its counter and LockState follows. If only PreRange or
    /// PostRange targets exist, the press is a miss; otherwise it is ignored. Without a press, the
    /// round misses once no target remains in a range state.
    /// </summary>
    class WaitInputState : State<CounterController>
    {
        public WaitInputState(CounterController owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {
        }

        public override void Update()
        {
            if (owner.currentPrecondition)
            {
                owner.ScanTargetList();
            }


            bool allMiss = true;

            bool preRangeFound = false;
            bool inRangeFound = false;
            // Reset before the scan, so perfectCounter reflects only this frame's targets.
            owner.perfectCounter = false;

            foreach (KeyValuePair<GameObject, CounterTarget> kvp in owner.counterTargetDictionary)
            {
                CounterTarget target = kvp.Value;

                if (target.State == TargetState.PreRange || target.State == TargetState.PostRange)
                {
                    preRangeFound = true;
                    allMiss = false;
                }
                else if (target.State == TargetState.InRange || target.State == TargetState.InPerfactRange)
                {
                    inRangeFound = true;
                    allMiss = false;

                    if (target.State == TargetState.InPerfactRange)
                        owner.perfectCounter = true;
                }
            }

            if (owner.inputFlag)
            {
                if (preRangeFound && !inRangeFound)
                {
                    hsm.ChangeState("MissState");
                }
                if (inRangeFound)
                {
                    owner.LockTargets();
                    owner.mainCharacter.knight.CounterAttack();
                    hsm.ChangeState("LockState");
                }
            }
            else if (allMiss)
            {
                if (owner.enableDebug)
                    GameDebug.Log("Counter timeout");
                hsm.ChangeState("MissState");
            }
        }
    }

    /// <summary>
    /// Clears the combo and the targets, stops the slowdown, shows the miss hint and counts a
    /// failure. It then blocks new rounds for missCooldown seconds before returning to IdleState.
    /// </summary>
    class MissState : State<CounterController>
    {
        float timer;

        public MissState(CounterController owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.counterComboStage = 0;
            timer = 0f;
            owner.CleanTargets();
            owner.mainCharacter.counterTimeController.StopSlowdown();

            owner.ShowHint("CounterMiss");
            MainCharacter.GetInstance().knight.qteFailTimes++;
        }

        public override void Update()
        {
            timer += owner.deltaTime;
            if (timer > owner.missCooldown)
            {
                hsm.ChangeState("IdleState");
            }
        }
    }
    /// <summary>
    /// Waits up to lockTime for Attack or AttackTargets to set attackFlag. A hit shows the normal
    /// or perfect hint and counts a success; a timeout counts a failure. After a hit below stage 3,
    /// it tries to rebuild survivors for ComboWaitState; otherwise it clears the targets and
    /// returns to IdleState.
    /// </summary>
    class LockState : State<CounterController>
    {
        float timer;

        public LockState(CounterController owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
			timer = 0.0f;

			owner.attackFlag = false;
			owner.counterComboStage ++;
        }

        public override void OnExit()
        {
            owner.perfectCounter = false;
        }

        public override void Update()
        {
            timer += owner.deltaTime;

            if (timer > owner.lockTime || owner.attackFlag)
            {
                if (owner.attackFlag)
                {
					if(owner.perfectCounter)
					{
                        owner.ShowHint("CounterPerfect");
                        owner.AddQTEPerfectStatus();
                        MainCharacter.GetInstance().knight.qtePerfectTimes++;
                    }
                    else
                    {
                        owner.ShowHint("CounterNormal");
                    }

                    MainCharacter.GetInstance().knight.qteDoneTimes++;
                }
                else
				{
					owner.ShowHint("CounterMiss");
                    MainCharacter.GetInstance().knight.qteFailTimes++;
				}
				bool rebuild = false;
				// reset everything
				if(!owner.attackFlag || owner.counterComboStage >= 3)
				{
					owner.CleanTargets();
				}
				else
				{
					if(owner.RebuildCounterTargets())
					{
						rebuild = true;
					}
				}
				if(rebuild)
					hsm.ChangeState("ComboWaitState");
				else 
                	hsm.ChangeState("IdleState");
            }
        }
    }

	/// <summary>
	/// Holds for comboWaitTime and until the knight leaves its CounterState, then re-adds surviving
	/// targets with forceAdd so they bypass IsCounterTarget and the ignore period. With no target
	/// tracked it resets to IdleState. Otherwise every tracked target is set in range and the next
	/// round starts in TargetEnterState, keeping the combo stage.
	/// </summary>
	class ComboWaitState : State<CounterController>
	{
        float timer;

		public ComboWaitState(CounterController owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			timer = 0.0f;
		}

		public override void Update()
		{
            timer += owner.deltaTime;

            if (timer > owner.comboWaitTime && owner.mainCharacter.knight.CurrentStateName != "CounterState")
			{
				// Add target
				foreach(GameObject target in owner.aliveTargetList)
				{
					if (target == null || !target.activeSelf)
						continue;
					// A target that is still tracked, such as one fading out from the previous
					// round, is not replaced; SetTargetInRange below moves it to InRange as well.
					owner.AddCounterTarget(target, true);
				}
				owner.aliveTargetList.Clear();
				if(owner.counterTargetDictionary.Count == 0)
				{
					owner.counterComboStage = 0;
					hsm.ChangeState("IdleState");
				}
				else
				{
					owner.SetTargetInRange();
					hsm.ChangeState("TargetEnterState");
				}
			}
		}
	}

    #endregion
}
