/*
 * Shows floating damage numbers built from digit sprites, and manages the per-enemy
 * PlayerHurtController objects. Awake maps the characters '0' to '9' and '-' to the sprites of a
 * normal font and a critical font. GetFreeHurtRoot takes a pooled HurtItem, or builds a new one,
 * and fits its digit renderers to the damage text. AutoReleased receives an item's parent node and
 * moves that item back to the free pool. Controllers are handed out one per enemy by
 * AddHurtController, marked ownerless by RemoveHurtController and returned to collectionList by
 * FreeObject for reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class HurtFontManager : MonoBehaviour {

    [System.Serializable]
    public class HurtItem {
        public List<SpriteRenderer> sprites;
        public GameObject parentNode;
        public Animator animator;
        public SpriteRenderer[] criticalText;
        public PlayerHurtController.TrackUnit trackUnit;
        /// <summary>
        /// originalPos and originalScale hold the animator transform's state right after creation.
        /// They are restored whenever the item is reused, because the animation changes both.
        /// </summary>
        public Vector3 originalPos;
        public Vector3 originalScale;
        public Transform criticalParent;
        public Vector3 criticalParentPos;
    }
    public Vector3 posOffset = new Vector3(0,1,0);
    public Sprite[] normalHurtNums;
    public Sprite[] skillHurtHums;
    public GameObject numberPrefab;
    public GameObject parentNodePrefab;
    public GameObject hurtController;

    
    public Vector3 normalScale;
    public Vector3 skillScale;
    public float normalOffset;
    public float skillOffset;

    /// <summary>
    /// Controllers in use. collectionList below holds idle controllers that AddHurtController can
    /// hand out again.
    /// </summary>
    public List<PlayerHurtController> hurtControllerList;
    public List<PlayerHurtController> collectionList;
    private static HurtFontManager instance;



    internal Dictionary<char, Sprite> normalHurtFont;
    internal Dictionary<char, Sprite> shillHurtFont;
    /// <summary>
    /// Hurt items are moved between the free pool and the in-use list by GetFreeHurtRoot and
    /// AutoReleased.
    /// </summary>
    internal List<HurtItem> hurtItemCollectionList;
    internal List<HurtItem> hurtItemUsingList;
    /// <summary>
    /// Counts the hurt items created so far. Reused items are not counted.
    /// </summary>
    internal int hurtItemCount;

    public static HurtFontManager GetInstance () {
        if (!instance) {
            instance = FindObjectOfType (typeof(HurtFontManager)) as HurtFontManager;
            if (!instance) {
                GameDebug.Log("Can't find the HurtFontManager instance");
            }     
        }                       
        return instance;
    }
    void OnDisable () {
         instance = null;
    }
	void Awake () {
        normalHurtFont = new Dictionary<char, Sprite>();
        shillHurtFont = new Dictionary<char, Sprite>();
        SetupMapData(normalHurtFont, normalHurtNums);
        SetupMapData(shillHurtFont, skillHurtHums);
        hurtControllerList = new List<PlayerHurtController>();
        collectionList = new List<PlayerHurtController>();
        hurtItemCollectionList = new List<HurtItem>();
        hurtItemUsingList = new List<HurtItem>();
	}

    
    /// <summary>
    /// Maps sprite i to the character of digit i for the first ten sprites, and sprite 10 to '-'.
    /// With 11 sprites, that covers '0' to '9' and '-'. With fewer than 10, the higher digits are
    /// missing, and looking them up later throws KeyNotFoundException.
    /// </summary>
    void SetupMapData(Dictionary<char,Sprite> fontMap, Sprite[] numbers) {
        int counter = 0;
        foreach(Sprite item in numbers) {
            fontMap.Add(counter.ToString().ToCharArray()[0], item);
            if (counter == 9) {
                break;
            }
            counter++;
        }
        if (numbers.Length < 11) {
            return;
        }
        fontMap.Add('-', numbers[10]);

    }

    public void AddHurtController(PlayerHurtController controller) {
        // Null controllers and controllers already in use are ignored. An accepted controller is
        // marked as having a live owner and initialised.
        if (controller == null) {
            return;
        }

        if (hurtControllerList.Contains(controller)) {
            return;
        }
        controller.ownerDead = false;
        hurtControllerList.Add(controller);
        controller.InitData();

    }

    public void AddHurtController(BaseEnemy owner) {

        // These three enemy types never get a damage-number controller.
        if (owner.enemyID == BaseEnemy.EnemyID.BombSoldier ||
            owner.enemyID == BaseEnemy.EnemyID.Soldier ||
            owner.enemyID == BaseEnemy.EnemyID.FlyingSoldier) {
            return;
        }
        // Each enemy gets at most one controller.
        foreach(PlayerHurtController i in hurtControllerList) {
            if (i.enemyOwner == owner) {
                return;
            }
        }

        PlayerHurtController controller = null;

        // Takes an idle controller from collectionList, skipping null entries and any already in
        // use. When several qualify, the last one wins.
        foreach(PlayerHurtController i in collectionList) {
            if (hurtControllerList.Contains(i) || i == null) {
                continue;
            }
            controller = i;
        }
        if (controller == null) {
            // A new controller is created under this object when none can be reused.
            GameObject obj = GameObject.Instantiate(hurtController) as GameObject;
            obj.transform.parent = transform;
            controller = obj.GetComponent<PlayerHurtController>();    
        } else {
            collectionList.Remove(controller);
        }

        controller.gameObject.SetActive(true);
        controller.enemyOwner = owner;

        // Layout settings are copied on every assignment, so a reused controller picks up the
        // manager's current values.
        controller.normalScale = normalScale;
        controller.skillScale = skillScale;
        controller.normalOffset = normalOffset;
        controller.skillOffset = skillOffset;
        controller.posOffset = posOffset;
        controller.ownerDead = false;
        if (hurtControllerList.Contains(controller)) {
            GameDebug.LogError("Attempt to add the invalid item to list");
            return;
        }
        hurtControllerList.Add(controller);
        controller.InitData();
        


    }
    /// <summary>
    /// Finds the controller of this enemy, marks its owner dead and removes the links in both
    /// directions. The controller stays in hurtControllerList until FreeObject is called for it.
    /// </summary>
    public void RemoveHurtController(BaseEnemy owner) {
        PlayerHurtController rKey = null;
        foreach(PlayerHurtController item in hurtControllerList) {
            if (item.enemyOwner == owner) {
                rKey = item;
            } 
        }
        if (rKey == null) {
            return ;
        }
        rKey.ownerDead = true;
        rKey.enemyOwner.damageHandler = null;
        rKey.enemyOwner = null;
    }
    public void FreeObject(PlayerHurtController controller) {
        hurtControllerList.Remove(controller);
        // The controller is deactivated and kept for reuse by AddHurtController.
        collectionList.Add(controller);
        controller.gameObject.SetActive(false);
    }

    /// <summary>
    /// damage holds the characters to draw and critical selects the critical font. Every character
    /// must be in the chosen map.
    /// </summary>
    public HurtItem GetFreeHurtRoot(char[] damage, bool critical, DamageArgs args, GameObject owner) {
        HurtItem resultItem = null;
        int damageLength = damage.Length;

        // Reuses the oldest free item. For example, reusing an item with 3 renderers for "12345"
        // updates those 3 and adds 2 more, while reusing it for "7" shows the first renderer and
        // hides the other two.
        if (hurtItemCollectionList.Count > 0) {
            resultItem = hurtItemCollectionList[0];
            int listCount = resultItem.sprites.Count;
            for(int i = 0; i < listCount; i ++) {
                if (i >= damageLength) {
                    resultItem.sprites[i].gameObject.SetActive(false);
                } else {
                    resultItem.sprites[i].gameObject.SetActive(true);
                    resultItem.sprites[i].sprite = critical ? shillHurtFont[damage[i]] : normalHurtFont[damage[i]];
                }
            }
            
            if (resultItem.sprites.Count < damage.Length) {

                for(int i = resultItem.sprites.Count; i < damage.Length; i ++) {
                    GameObject numberClone = Instantiate(numberPrefab) as GameObject;
                    numberClone.transform.parent = resultItem.animator.transform;
                    SpriteRenderer renderer = numberClone.GetComponent<SpriteRenderer>();
                    renderer.sprite = critical ? shillHurtFont[damage[i]] : normalHurtFont[damage[i]];
                    resultItem.sprites.Add(renderer);
                }
            }          
  
            // The item moves to the in-use list until AutoReleased gets its parent node back.
            hurtItemCollectionList.RemoveAt(0);
            hurtItemUsingList.Add(resultItem);
            resultItem.animator.transform.localPosition = resultItem.originalPos;
            resultItem.animator.transform.localScale = resultItem.originalScale;
        } else {
            resultItem = new HurtItem();
            resultItem.parentNode = GameObject.Instantiate(parentNodePrefab) as GameObject;
            HintAutoRelease autoRelease = resultItem.parentNode.GetComponent<HintAutoRelease>();
            // The release component gets this object as its target.
            autoRelease.target = this.gameObject;
            resultItem.animator = resultItem.parentNode.GetComponentInChildren<Animator>();
            resultItem.sprites = new List<SpriteRenderer>();
            // Collected before any digit is added, so only the prefab's own sprite renderers count
            // as critical text. The prefab needs at least one, because criticalText[0] is used
            // below.
            resultItem.criticalText = resultItem.parentNode.GetComponentsInChildren<SpriteRenderer>();
            for(int i = 0; i < damageLength; i ++) {
                
                GameObject numberClone = Instantiate(numberPrefab) as GameObject; 
                numberClone.transform.parent = resultItem.animator.transform;
                SpriteRenderer renderer = numberClone.GetComponent<SpriteRenderer>();
                renderer.sprite = critical ? shillHurtFont[damage[i]] : normalHurtFont[damage[i]];
                resultItem.sprites.Add(renderer);
            }
            hurtItemUsingList.Add(resultItem);    

            hurtItemCount ++;

            resultItem.originalPos = resultItem.animator.transform.localPosition;
            resultItem.originalScale = resultItem.animator.transform.localScale;

            resultItem.criticalParent = resultItem.criticalText[0].transform.parent;
            resultItem.criticalParentPos = resultItem.criticalParent.transform.localPosition;
        }
        
        resultItem.parentNode.SetActive(true);


        foreach(SpriteRenderer item in resultItem.criticalText) {
            // The critical text is shown only for critical hits.
            item.gameObject.SetActive(critical);
        }

        if (critical) {
	        // Shifts the critical text right by half the number's width. For example, 4 digits
	        // with a skillOffset of 0.4 move it 0.6 along x from its stored position.
	        Vector3 offset = new Vector3(( damageLength - 1 )* skillOffset / 2, 0, 0);
	        resultItem.criticalParent.transform.localPosition = resultItem.criticalParentPos + offset;        	
        }

        return resultItem;
    }

    public void AutoReleased(GameObject owner) {
        // Works on the lists of the instance returned by GetInstance, not necessarily on this
        // component's own lists.
        HurtFontManager instance = GetInstance();
        HurtItem item = null;
        for(int i = 0, max = instance.hurtItemUsingList.Count; i < max; i++) {
            if (instance.hurtItemUsingList[i].parentNode == owner) {
                item = instance.hurtItemUsingList[i];
                instance.hurtItemCollectionList.Add(item);
            }
        }
        // A node that matches no item in use is ignored. A matched item is taken out of use and
        // its node deactivated.
        if (item != null) {
            instance.hurtItemUsingList.Remove(item);
            item.parentNode.SetActive(false);
        }

    }


}
