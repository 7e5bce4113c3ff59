/*
 * Drives the combat HUD. It turns named hint objects on and off, optionally with a countdown that
 * hides them and lets only one timed hint per group stay up. It spawns counter-attack markers over
 * each counter target, and TargetLock keeps them over their targets. It also plays a red-screen
 * flash and runs a boss HP bar whose slow gauge trails the real gauge after large drops. The boss
 * events are registered with EventManager in OnEnable and removed in OnDisable. LateUpdate
 * refreshes the HP bar and ticks the timed hints.
 */
using UnityEngine;
using System.Collections.Generic;


public class HintGUI : MonoBehaviour {

    public enum SkillState { S_Skill, Counter, Normal };

    [System.Serializable]
    public class CounterHintUnit {
        public GameObject hintTargetPrefab ;
        public GameObject missUI ;
        public GameObject attackUI;
        public GameObject attackFx;
        public GameObject counterFx;
        public float missUIDuration;
        public float attackUIDuration;
        public Color attackHintColor;
    }

    /// <summary>
    /// Bookkeeping for one timed hint: the object, the group in which it excludes others, and the
    /// seconds left until LateUpdate hides it.
    /// </summary>
    public class HintItem {
        public GameObject hint;
        public int group;
        public float countdown;
    }

    public GameObject[] hints;
    public CounterHintUnit counterHint;

    [Header("Boss HP")]
    public GameObject bossHP;
    public UISprite bossHPGauge;
    public UISprite bossSlowGauge;
    public UISprite bossProfile;
    public UILabel bossLevel;
    public GameObject weakFX;
    public GameObject furyFX;
    public float bossHpDecreaseDuration;
    public float decreaseThreshold;

    [Header("Other")]
    public bool enableDebug;

    /// <summary>
    /// qtePrepareTime sets the duration of every marker tween in EnablePrepareHint.
    /// </summary>
    internal float qtePrepareTime;
    internal float qteAttackTime;
    internal SkillState attackState = SkillState.Normal;

    public const string EventTypeBossHP = "EnableBossHP";
    public const string EventTypeBossWeak = "EnableBossWeak";
    public const string EventTypeBossFury = "EnableBossFury";
    public const string EventTypeBossDisFX = "DisableBossFX";

    private bool isBeginTimer = false;
    private float timer = 0.0f;
    /// <summary>
    /// The gauge fraction the slow gauge starts from. It follows the real value except while a
    /// large drop is being animated.
    /// </summary>
    private float bossHpLastAmount = 1.0f;

    private Dictionary<string, GameObject> nameDictionary;


    private static HintGUI instance;
    /// <summary>
    /// Maps each spawned marker clone to the counter target it tracks.
    /// </summary>
    private Dictionary <GameObject,GameObject> targetList;
    private bool isTargetDestroyed = false;

    private BaseEnemy enemy;
    float bossMaxHP;


    /// <summary>
    /// Every tweener started by EnablePrepareHint is appended here.
    /// </summary>
    private List<UITweener> validTweenerList = new List<UITweener>();

    private Dictionary<GameObject, HintItem> autoDisableHints;
    private List<GameObject> pendingList;

    public static HintGUI GetInstance () {
        if (!instance) {
            instance = FindObjectOfType (typeof(HintGUI)) as HintGUI;
            if (!instance) {

            }     
        }                       
        return instance;
    }

    void Awake() {
        nameDictionary = new Dictionary<string, GameObject>();
        foreach(GameObject item in hints) {
            // Hints are looked up by GameObject name, and Dictionary.Add throws on a repeated
            // name, so names in hints must be unique.
            nameDictionary.Add(item.name, item);
        }
        autoDisableHints = new Dictionary<GameObject, HintItem>();
        pendingList = new List<GameObject>();
        targetList = new Dictionary<GameObject, GameObject>();

        MainCharacter mc = MainCharacter.GetInstance();
        if (mc == null || mc.knight == null || mc.knight.counterController == null) {
            return;
        }

    }

    void OnEnable() {
        // The handlers are registered on enable and removed in OnDisable, so disabled instances
        // stop receiving boss events.
        EventManager.RegisterHandler(EventTypeBossHP, EnableBossHP);
        EventManager.RegisterHandler(EventTypeBossWeak, EnableBossWeak);
        EventManager.RegisterHandler(EventTypeBossFury, EnableBossFury);
        EventManager.RegisterHandler(EventTypeBossDisFX, DisableBossHpFX);
    }

    void OnDisable() {
    	instance = null;
        EventManager.RemoveHandler(EventTypeBossHP, EnableBossHP);
        EventManager.RemoveHandler(EventTypeBossWeak, EnableBossWeak);
        EventManager.RemoveHandler(EventTypeBossFury, EnableBossFury);
        EventManager.RemoveHandler(EventTypeBossDisFX, DisableBossHpFX);
    }

    public void LateUpdate() {
        BossHpFill();

        // Expired hints are collected first and removed afterwards, because removing from a
        // Dictionary while enumerating it throws InvalidOperationException.
        foreach (KeyValuePair<GameObject, HintItem> item in autoDisableHints) {
            HintItem hintItem = item.Value;
            hintItem.countdown -= Time.deltaTime;
            if (hintItem.countdown <= 0) {
                pendingList.Add(item.Key);
            }
        }
        if (pendingList.Count > 0) {
            foreach (GameObject pending in pendingList) {
                autoDisableHints.Remove(pending);
                NGUITools.SetActive(pending, false);
            }
            pendingList.Clear();
        }
    }

    /// <summary>
    /// Unknown names are ignored. When enabled, the hint is shown with a countdown of duration
    /// seconds. When disabled, it is hidden and no longer tracked.
    /// </summary>
    public void SetAutoDisableHint(string name, bool enabled, float duration, int group = 0) {
        if (!nameDictionary.ContainsKey(name)) {
            return;
        }
        GameObject hint = nameDictionary[name];
        if (enabled) {
            // Showing a timed hint first hides and untracks every timed hint in the same group.
            // For example, if "A" in group 1 is up and "B" is enabled in group 1, "A" is hidden.
            // If the hint itself was tracked in that group, it is removed here and re-added below
            // with the new duration.
            foreach (KeyValuePair<GameObject, HintItem> item in autoDisableHints) {
                var hintItem = item.Value;
                if (hintItem.group == group) {
                    pendingList.Add(hintItem.hint);
                    NGUITools.SetActive(item.Key, false);
                }
            }
            if (pendingList.Count > 0) {
                foreach (var pending in pendingList) {
                    autoDisableHints.Remove(pending);
                }
                pendingList.Clear();
            }
        }
        // If the hint is still tracked, it was in another group. Its countdown is restarted, but
        // it keeps its old group.
        if (autoDisableHints.ContainsKey(hint)) {
            if (enabled) {
                HintItem hintItem = autoDisableHints[hint];
                hintItem.countdown = duration;
            }
            else {
                autoDisableHints.Remove(hint);
            }
        }
        else if (enabled) {
            HintItem hintItem = new HintItem();
            hintItem.countdown = duration;
            hintItem.group = group;
            hintItem.hint = hint;
            autoDisableHints.Add(hint, hintItem);
        }
        NGUITools.SetActive(hint, enabled);
    }
    

    public void EnableHint(string name, bool enabled) {
    	if (nameDictionary.ContainsKey(name)) {
    		GameObject target = nameDictionary[name];
            // S_Skill is switched with plain SetActive and only if the object exists. Other hints
            // go through NGUITools.SetActive.
            if (name == "S_Skill" && target) {
                target.SetActive(enabled);
            } else {
                NGUITools.SetActive(target, enabled);
            }
            
    	}
    	// attackState follows S_Skill even when no hint by that name is registered.
    	if (name == "S_Skill") {
            if (enabled) {
                attackState = SkillState.S_Skill;
            } else {
                attackState = SkillState.Normal;
                return;
            }
         }
        if (name == "Counter") {
            
        }
        
    }

    public void EnablePrepareHint() {
        
        // Requires the main character's knight and its counter controller; this method does not
        // check for null.
        Dictionary <GameObject, CounterController.CounterTarget> objList = MainCharacter.GetInstance().knight.counterController.TargetDictionary;
        targetList.Clear();
        foreach(KeyValuePair<GameObject, CounterController.CounterTarget> item in objList) {

            // Targets that are destroyed or inactive get no marker.
            if (item.Value.gameObject == null || !item.Value.gameObject.activeInHierarchy) {
                continue;
            }

            GameObject clone = (GameObject)Instantiate(counterHint.hintTargetPrefab);
            clone.transform.parent = transform.parent;
            clone.transform.localPosition = Vector3.zero;
            clone.transform.rotation = Quaternion.identity;
            clone.transform.localScale = Vector3.one;
            UITweener[] tweeners = clone.GetComponentsInChildren<UITweener>();
            foreach(UITweener tweener in tweeners) {

                // Each tween is stretched to qtePrepareTime and restarted, so the marker's
                // animation spans the prepare window.
                tweener.duration = qtePrepareTime;
                tweener.ResetToBeginning();
                tweener.PlayForward();
                validTweenerList.Add(tweener);
            }

            // The collider's bounds center is used when there is one, because the transform pivot
            // may sit at the feet.
            Vector3 center = item.Value.gameObject.transform.position;
            if (item.Value.gameObject.GetComponent<Collider>() != null) {
                center = item.Value.gameObject.GetComponent<Collider>().bounds.center;
            }

            // The world point goes through the main camera to screen space, then back through the
            // NGUI camera onto the UI plane at z 0.
            Vector3 screenPosition = Camera.main.WorldToScreenPoint (center);
            center = UICamera.currentCamera.ScreenToWorldPoint (screenPosition);
            clone.transform.position = new Vector3(center.x, center.y, 0);
            
            targetList.Add(clone, item.Key);


        }
        // Re-enables TargetLock, which does nothing after DisablePrepareHint.
        isTargetDestroyed = false;
    }

    public void DisablePrepareHint() {
        // Set before the null check, so TargetLock stops even when there was nothing to destroy.
        isTargetDestroyed = true;
        if (targetList == null) {
            return;
        }

        foreach(KeyValuePair<GameObject, GameObject> item in targetList) {
            Destroy(item.Key);    
        }
        targetList.Clear();
    }

    public void SetHintColor(Color color) {
        // Tints every UI2DSprite under every current marker.
        foreach (KeyValuePair<GameObject, GameObject> item in targetList) {
            UI2DSprite[] sprites = item.Key.GetComponentsInChildren<UI2DSprite>();
            foreach(UI2DSprite sprite in sprites) {
                sprite.color = color;
            }
        }  
    }
    public void InstatiateHint(bool enabled) {
                          
    }
    /// <summary>
    /// Meant to be called repeatedly so the markers follow moving targets. A marker whose target
    /// has become inactive or destroyed keeps its last position.
    /// </summary>
    public void TargetLock() {
        if (isTargetDestroyed) {
            return;
        }
        foreach(KeyValuePair<GameObject, GameObject> item in targetList) {
            if (item.Value == null || !item.Value.activeInHierarchy) {
                continue;
            }
            Vector3 center = item.Value.transform.position;
            if (item.Value.GetComponent<Collider>() != null) {
                center = item.Value.GetComponent<Collider>().bounds.center;
            }
            Vector3 screenPosition = Camera.main.WorldToScreenPoint (center);
            center = UICamera.currentCamera.ScreenToWorldPoint (screenPosition);
            center = new Vector3(center.x, center.y, 0);
            item.Key.transform.position = center;
        }  

        
    }

    public void OnRedScreenFinished() {
    	
    	// The dictionary indexer throws KeyNotFoundException if no hint named "RedScreen" was
    	// registered in hints.
    	GameObject redScreen = nameDictionary["RedScreen"];
    	NGUITools.SetActive(redScreen, false);
    }

    public void PlayRedScreen() {
    	GameObject redScreen = nameDictionary["RedScreen"];
		NGUITools.SetActive(redScreen, true);
		TweenAlpha tweenAlpha = redScreen.GetComponent<TweenAlpha>();
		// The tween is rewound before playing, so a flash started while another is running
		// restarts from full strength.
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();

    }

    public void EnableBossHP(object obj) {
        // The event payload must be a BaseEnemy, or the cast throws.
        enemy = (BaseEnemy)obj;
        // The boss's HP at this moment counts as a full bar. Later fill amounts are fractions of
        // this value.
        bossMaxHP = enemy.HP;
        bossHP.SetActive(true);

        string bossIcon = EnemyManager.GetInstance().GetBossIconName( (int) enemy.enemyID);

        bossProfile.spriteName = bossIcon;
        bossLevel.text = "等级. " + enemy.Level;
    }

    public void EnableBossWeak() {
        weakFX.SetActive(true);
        weakFX.GetComponent<ParticleSystem>().Play(true);
    }

    public void EnableBossFury() {
        furyFX.SetActive(true);
        furyFX.GetComponent<ParticleSystem>().Play(true);
    }

    public void DisableBossHpFX() {
        furyFX.SetActive(false);
        weakFX.SetActive(false);
    }

    /// <summary>
    /// Steps through a normalized time from 0 in increments of delta. At each step it adds
    /// curve(t)*delta to totalArea and stops once totalArea*duration exceeds prepareTime. It
    /// returns the scaled time reached. Example: a constant curve of 1, delta 0.1, duration 2,
    /// prepareTime 0.5 and totalArea 0 pass after the third step (0.3*2 = 0.6 &gt; 0.5), so it
    /// returns about 0.6 and totalArea becomes 0.6. delta must be positive, or the loop never ends.
    /// </summary>
    public float CalculateTime(float delta, float prepareTime, ref float totalArea) {
 
        if (MainCharacter.GetInstance() == null) {
            // Without a main character, the result is 0 and totalArea is left as it was.
            return 0.0f;
        }
        AnimationCurve curve = MainCharacter.GetInstance().counterTimeController.timeCurve;

        float timer = 0.0f;
        float duration = MainCharacter.GetInstance().counterTimeController.duration;

        while (timer < 1.0f) {
            
            float timeScale = curve.Evaluate(timer) * delta;
            // totalArea is accumulated on top of the value the caller passed in.
            totalArea += timeScale;
            timer += delta;

            if (totalArea * duration > prepareTime) {
            	// Rescaled only when the threshold is crossed. If the loop runs out at timer 1,
            	// totalArea stays in unscaled curve units.
            	totalArea = totalArea * duration;
                break;
            }
        }

        GameDebug.Log(timer * duration);
        return timer * duration;
    }

    /// <summary>
    /// Runs every LateUpdate. It hides the bar when there is no boss or the boss's HP has reached
    /// zero, and does nothing while the bar is inactive.
    /// </summary>
    public void BossHpFill() {
        if (enemy == null) {
            if (bossHP.activeInHierarchy ) {
                bossHP.SetActive(false);
            }
            return;
        }
        if (!bossHP.activeInHierarchy) {
            return;
        }

        if (enemy.HP < float.Epsilon) {
            bossHP.SetActive(false);
            return;
        }

        // The fraction is clamped, so HP above the value captured in EnableBossHP still shows a
        // full bar.
        float bossHpAmount = Mathf.Clamp01(enemy.HP / bossMaxHP);

            // A drop larger than decreaseThreshold starts the slow-gauge animation. Smaller
            // changes move the starting point along, so the slow gauge keeps up at once.
            if (bossHpLastAmount - bossHpAmount > decreaseThreshold) {
                isBeginTimer = true;
            } else {
                bossHpLastAmount = bossHpAmount;
            }
        if (isBeginTimer) {
            timer += Time.deltaTime;
            float percent = Mathf.Clamp01(timer / bossHpDecreaseDuration);
            if (bossHpLastAmount > bossHpAmount) {
                // Example: the bar drops from 0.8 to 0.6 with a duration of 0.5 s. After 0.25 s,
                // percent is 0.5 and the slow gauge shows 0.7.
                bossSlowGauge.fillAmount = Mathf.Lerp(bossHpLastAmount, bossHpAmount, percent);
            }

        } else {
            bossSlowGauge.fillAmount = bossHpAmount;
        }

        // After the animation, the starting point moves to the current value, so the next drop is
        // measured from there.
        if (timer > bossHpDecreaseDuration) {
            isBeginTimer = false;
            timer = 0.0f;
            bossHpLastAmount = bossHpAmount;
        }
        
        // The main gauge always jumps straight to the current HP, while the slow gauge above
        // trails behind it.
        bossHPGauge.fillAmount = bossHpAmount;
    }
}
