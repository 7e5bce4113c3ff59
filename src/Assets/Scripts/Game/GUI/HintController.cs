/*
 * Shows warning hints on the UI, picked by HintType, and keeps one of them as the hint currently
 * on screen. Awake builds a type-to-entry map from the inspector array and hides every hint
 * object. DoChangeHint decides whether a requested hint may replace the one tracked in
 * hintTypeReference. EnemyProjectileHint spawns a copy of the Rocket_Insight hint at the screen
 * height of a world point. Each LateUpdate moves every hint marked followPlayer over the main
 * character by projecting a world point through the main camera into uiCamera space.
 */
using UnityEngine;
using System.Collections.Generic;


public class HintController : MonoBehaviour {

    public enum HintType { Safe, Boss_Insight, Boss_Dead, Boss_Attack, Boost_Poor, Boost_Greate, Boost_Excellent, Rocket_Insight, GetTreasureBox, Bomb_Soilder, Hp_Exhausted, Elite_Insight, QTE_Success, QTE_Perfect, QTE_Fail, Task_Success, QTE_Enabled, Task_Fail };
    public enum HintViewRelease { Auto, Manaul };
    public delegate void Vector3DDelegate (Vector3 para);
    public Camera uiCamera;
    public HintInfor[] hintInfor;
    public Vector3DDelegate EnemyProjectileSpawned;
    private Dictionary<HintType, HintInfor> hintInforDictionary;
    /// <summary>
    /// Holds the last type passed to DoChangeHint, so an immediate repeat of the same type is
    /// ignored; AutoReleased sets it back to Safe.
    /// </summary>
    private HintType lastHintType = HintType.Safe;
    /// <summary>
    /// Holds the hint treated as currently shown. It starts as Safe, which lets the first real
    /// request activate without any priority check.
    /// </summary>
    private HintType hintTypeReference = HintType.Safe;
    private static HintController instance;
    private MainCharacter mc;
    private Vector2 scrollPosition;
    public bool enableDebug = true;
    public Rect windowRect;
    public bool enableDebugWindow = false;

    public static HintController GetInstance () {
        if (!instance) {
            instance = FindObjectOfType (typeof(HintController)) as HintController;
            if (!instance) {
                GameDebug.Log ("Can not find PlayerGUI instance");
            }     
        }                       
        return instance;
    }
    void OnDisable () {
         instance = null;
    }
    void Awake() {
        hintInforDictionary = new Dictionary<HintType, HintInfor>();
        foreach(HintInfor item in hintInfor) {
            NGUITools.SetActive(item.hint,false);
            // Dictionary.Add throws if two entries share a hintType, so each type may appear at
            // most once in hintInfor.
            hintInforDictionary.Add(item.hintType, item);
			if (enableDebug) {
				GameDebug.Log (item.hintType);
			}
		}
		// Callers that invoke EnemyProjectileSpawned reach EnemyProjectileHint through this
		// assignment, so the delegate is null until Awake has run.
		EnemyProjectileSpawned = EnemyProjectileHint;
        lastHintType = HintType.Safe;
        hintTypeReference = HintType.Safe;
        // Cached once here and used every frame by FollowPlayer.
        mc = MainCharacter.GetInstance();
    }
	
	/// <summary>
	/// Runs after the frame's movement, so following hints use the player's final position for this
	/// frame.
	/// </summary>
	void LateUpdate () {
        foreach(KeyValuePair<HintType, HintInfor> item in hintInforDictionary) {
            if (item.Value.followPlayer) {
                FollowPlayer(item.Value.hint, item.Value.offset);
            }
        }
	}

    void windowCallback(int id) {
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);
        GUILayout.BeginVertical();
        foreach (HintType typeTmp in System.Enum.GetValues(typeof(HintType))) {
            if (GUILayout.Button(typeTmp.ToString())) {
                GameData.GetInstance().HintInfor = typeTmp;
            }
        }
        GUILayout.EndVertical(); 
        GUILayout.EndScrollView();
    }

    
    public void DoChangeHint(HintType newHint) {
        // Requests for Safe and requests equal to the previous request are dropped before any work
        // is done, including the Boss_Insight audio below.
        if (newHint != lastHintType && newHint != HintType.Safe) {
			if (enableDebug) {
				GameDebug.Log ("Hint type changed,New Hint Type is " + hintInforDictionary.ContainsKey(newHint));
			}
            // First activation: while nothing is tracked, any known type is shown at once.
            if (hintTypeReference == HintType.Safe &&  hintInforDictionary.ContainsKey(newHint)) {
                NGUITools.SetActive(hintInforDictionary[newHint].hint,true);
                hintTypeReference = newHint;
				if (enableDebug) {
					GameDebug.Log (hintTypeReference + " hint is active");
				}
			}
            if (hintInforDictionary.ContainsKey(hintTypeReference)) {
                // The tracked hint can be replaced only once its object is inactive, or if its
                // priority is 0. For example, an active Boss_Attack with priority 2 blocks a new
                // Hp_Exhausted request.
                if (!hintInforDictionary[hintTypeReference].hint.activeInHierarchy  || hintInforDictionary[hintTypeReference].priority == 0) {
                    if (hintInforDictionary.ContainsKey(newHint)) {
                        NGUITools.SetActive(hintInforDictionary[newHint].hint, true);
                        hintTypeReference = newHint;
						if (enableDebug) {
							GameDebug.Log (hintTypeReference + " hint is active");
						}
					}
                }
            }
            // Recorded even when the new hint was blocked, so asking again for the same type does
            // nothing until a different type or AutoReleased comes between.
            lastHintType = newHint;

            // The boss music starts on every accepted Boss_Insight request, whether or not its
            // hint object was activated.
            if (newHint == HintType.Boss_Insight) {
                if(AudioManager.GetInstance()) {
                    AudioManager.GetInstance().PlayAudio("BossBattle",null);
                }
            }
        }
    }

	public void EnemyProjectileHint(Vector3 vector) {
        if (uiCamera == null) { 
            return;
        }

        if (AudioManager.GetInstance()) {
            AudioManager.GetInstance().PlayAudio("MissileAudio", null);
        }
        if (hintInforDictionary.ContainsKey(HintType.Rocket_Insight)) {
            GameObject insightHint = hintInforDictionary[HintType.Rocket_Insight].hint;
            // The stored hint is used as a template and copied, so several rocket warnings can be
            // on screen at the same time.
            GameObject clone = Instantiate(insightHint);
            clone.transform.parent = transform.parent;
            clone.transform.localScale = Vector3.one;
            Vector3 screenPos = Camera.main.WorldToScreenPoint(vector);
            screenPos = uiCamera.ScreenToWorldPoint(screenPos);
            // Only the height comes from the projectile's projected position. The x and z values
            // are kept from the copied template.
            clone.transform.position = new Vector3(clone.transform.position.x, screenPos.y, clone.transform.position.z);
                    
            NGUITools.SetActive(clone, true);
            // Each child particle system is switched on and restarted, so the copy starts its
            // effect from the beginning.
            ParticleSystem[] particles = clone.GetComponentsInChildren<ParticleSystem>();
            foreach(ParticleSystem p in particles) {
                p.gameObject.SetActive(true);
                p.Play();
            }
        }
    }
	void FollowPlayer(GameObject hint, Vector3 offset) {
        if (uiCamera == null) { 
            return;
        }
        Vector3 playerPosition = Camera.main.WorldToScreenPoint (mc.transform.position + offset);
		playerPosition = uiCamera.ScreenToWorldPoint (playerPosition);
		// Setting z to 0 keeps the hint on the UI plane whatever depth ScreenToWorldPoint
		// returned.
		playerPosition.z = 0;
		hint.transform.position = playerPosition;
    }
    void AutoReleased(GameObject obj) {
        // Clears the repeat guard so the same hint type can be requested again.
        lastHintType = HintType.Safe ;
    }

    [System.Serializable]
    public class HintInfor {
        public GameObject hint ;
        public HintViewRelease hintReleaseType;
        public HintType hintType ;
        /// <summary>
        /// A priority of 0 lets DoChangeHint replace this hint while it is still visible.
        /// </summary>
        public int priority  = 0;
        public bool followPlayer ;
        public Vector3 offset ;
    }
}
