/*
 * Drives the reward-box part of a results screen, using NGUI widgets and data from DataManager's
 * statistic data. On enable it empties the grid and creates one reward-box prefab instance for
 * every inner entry of the nested box dictionary, binds each to the matching rewardItemList item,
 * and shows the scroll arrows when there are more than five. Update runs an unscaled timer that
 * moves the box from its opening animation to a coin-drop effect and then to the reward icons
 * through DelayEnableReward. The open-all button skips that sequence and builds the icons at once.
 * rewardItemList must be assigned before either builder runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 结算宝箱逻辑模块
/// </summary>
public class BoxesController : MonoBehaviour
{
    public UIScrollView scrollView;
    public GameObject nextButton;
    public float scrollViewStep;
    public List<GameObject> boxAnimPrefab;
    public List<GameObject> arrows;
    public UIGrid parentTable;
    public GameObject itemPrefab;
    public GameObject iconPrefab;
    public UIButton[] buttons;
    public GameObject openAllButton;
    public Animator boxAnimator;
    public Animator dropCoinAnim;
    public GameObject dropCoinFx;
    public GameObject openedBox;
    public GameObject iconBgFx;
    /// <summary>
    /// Seconds of unscaled time before the opening animation gives way to the coin drop;
    /// dropCoinDuration is added to it to get the moment the rewards appear.
    /// </summary>
    public float animationDuration;
    public float dropCoinDuration;

    public GameObject boxRoot;

    public GameObject rewardBoxPrefeb;
 


    [HideInInspector]
    internal List<Item> rewardItemList;
    [HideInInspector]
    internal bool isBagFull = false;
    [HideInInspector]
    internal EndlessModeStatisticController owner;

    /// <summary>
    /// Counts unscaled seconds only while enableTimer is true, and goes back to zero when the
    /// coin-drop phase ends.
    /// </summary>
    float timer = 0;
    private bool enableTimer = false;
    private BoxState state = BoxState.None;

    /// <summary>
    /// Replaced for every instantiated prefab, so it holds only the Rigidbodies of the most recent
    /// box.
    /// </summary>
    Rigidbody[] boxes3D;
    /// <summary>
    /// Both arrays are created in CreateBoxesInstance with a fixed length of 100 and indexed by box
    /// count, so that count must stay below 100.
    /// </summary>
    Animation[] boxAnimations;
    BoxCollider2D[] boxOpenState;
    

    public enum BoxState
    {
        None = 0,
        Opening = 1,
        Opened = 2,
        DropCoin = 3,
        End = 4
    }

    /// <summary>
    /// Each inner key/value entry becomes one box in CreateBoxesInstance; the inner values are not
    /// read there.
    /// </summary>
    Dictionary<int, Dictionary<int, int>> boxIDList;
    Dictionary<int,int> boxNumList;

    /// <summary>
    /// In Unity, Start runs after the first OnEnable, so CreateBoxesInstance reads DataManager
    /// directly instead of these cached fields.
    /// </summary>
    void Start()
    {   boxIDList = DataManager.GetInstance().statisticData.boxIDList;
        boxNumList = DataManager.GetInstance().statisticData.boxNumList;

        foreach(KeyValuePair<int,Dictionary<int,int>> m in boxIDList)
        {
            Debug.LogError("box type" + m.Key);
            Debug.LogError("box id" + m.Value.Keys);
            Debug.LogError("box num" + m.Value.Values);
        }
        foreach(KeyValuePair<int,int> n in boxNumList)
        {
            Debug.LogError("box type" + n.Key);
            Debug.LogError("box num" + n.Value );
        }
    }

    void OnEnable()
    {

        CreateBoxesInstance();

    }

    void Update()
    {
        if (!enableTimer)
        {
            return;
        }

        // Unscaled time keeps the sequence moving even when Time.timeScale is zero.
        timer += Time.unscaledDeltaTime;
        // With animationDuration 1.5 and dropCoinDuration 2, the coins drop at 1.5 s and the
        // rewards appear at 3.5 s.
        if (timer > animationDuration && state == BoxState.Opening)
        {
            state = BoxState.DropCoin;
            NGUITools.SetActive(openedBox, true);
            NGUITools.SetActive(boxAnimator.gameObject, false);
            if (dropCoinAnim)
            {
                dropCoinAnim.SetTrigger("Drop");
            }
            if (dropCoinFx)
            {
                dropCoinFx.SetActive(true);
                dropCoinFx.GetComponent<ParticleSystem>().Play();
            }
        }
        if (timer > dropCoinDuration + animationDuration && state == BoxState.DropCoin)
        {
            // Turning the timer off before the call makes DelayEnableReward run only once per
            // sequence.
            enableTimer = false;
            timer = 0;

            DelayEnableReward();
        }
    }

    private void InitData()
    {


    }

    /// <summary>
    /// Swaps the box view for the reward icons, replaces the open-all button with the next button,
    /// and plays the grid's scale tween.
    /// </summary>
    void DelayEnableReward()
    {
        
       NGUITools.SetActive(boxRoot, false);
        CreateIconInstance();
        NGUITools.SetActive(nextButton, true);
      
        NGUITools.SetActive(openAllButton, false);

        // Makes the UIGrid lay out the newly added children on its next update.
        parentTable.repositionNow = true;
        parentTable.GetComponent<TweenScale>().PlayForward();

        if (isBagFull)
        {
            ShowFullBagTips();
        }
        if (iconBgFx)
        {
            iconBgFx.SetActive(true);
        }
    }

    /// <summary>
    /// Shared scroll position from 0 to 1; each arrow click moves it by 0.3 and clamps it, so 0.9
    /// plus 0.3 becomes 1.0, and the vertical drag amount stays at 0.5.
    /// </summary>
    float curpos = 0f;
    public void LeftButtonClick()
    {
        curpos -= 0.3f;
        curpos = Mathf.Clamp01(curpos);
        scrollView.SetDragAmount(curpos, 0.5f, false);
    }

    public void RightButtonClick()
    {
        curpos += 0.3f;
        curpos = Mathf.Clamp01(curpos);
        scrollView.SetDragAmount(curpos, 0.5f, false);
    }
    
    private void CreateBoxesInstance()
    {
        DataManager dataManager = DataManager.GetInstance();

        if (dataManager == null)
        {
            return;
        }
        // Destroy takes effect at the end of the frame, so the old children still exist while the
        // new ones are added.
        foreach (Transform child in parentTable.transform)
        {
            Destroy(child.gameObject);
        }


        // t counts boxes across all groups; n is never incremented here, so every box activates
        // the first Rigidbody object in its prefab.
        int t = 0;
        int n = 0;
        boxAnimations = new Animation[100];
        boxOpenState = new BoxCollider2D[100];

        if (itemPrefab != null && dataManager.statisticData.boxIDList != null )
        {
            

            foreach(KeyValuePair<int,Dictionary<int,int>> boxGroup in dataManager.statisticData.boxIDList)
            {
                

                foreach (KeyValuePair<int,int> boxEntry in boxGroup.Value)
                {
                    
              
                    GameObject rewardBox = GameObject.Instantiate (rewardBoxPrefeb) as GameObject;
                    boxes3D = rewardBox.GetComponentsInChildren<Rigidbody>(true);
                    Debug.LogError(boxes3D.Length);
                    boxes3D[n].gameObject.SetActive(true);
                    // The animation and the open-state collider come from the children of the
                    // prefab's second Rigidbody.
                    boxAnimations[t] = boxes3D[1].GetComponentsInChildren<Animation>(true)[0] ;
                    boxOpenState[t] = boxes3D[1].GetComponentsInChildren<BoxCollider2D>(true)[0];
                    rewardBox.transform.parent = parentTable.transform;
                    rewardBox.transform.localScale = Vector3.one;
                    rewardBox.transform.localPosition = Vector3.zero;
                   
                    IResDataGetter dataGetter = rewardItemList[t] as IResDataGetter;
                    
                    IconItem item = boxes3D[n].GetComponentsInChildren<IconItem>(true)[0];
                    if (item != null)
                    {
                      item.owner = null;
                      item.dataPointer = dataGetter;
                      // The delegate names the method "ClickIconItem" and binds this item as its
                      // argument, so a click opens that item's details.
                      EventDelegate ed = new EventDelegate(this, "ClickIconItem");
                      ed.parameters[0] = new EventDelegate.Parameter(item, null);
                     
                      // Clearing first keeps any listeners from the prefab from running alongside
                      // the new one.
                      item.iconButton.onClick.Clear();
                      EventDelegate.Add(item.iconButton.onClick, ed);
                      item.iconButton.normalSprite = dataGetter.GetIconName();
                      item.icon.spriteName = dataGetter.GetIconName();
                  }
                    else
                    {
                     Debug.LogError("can not find item");                  
                    }
                    t++;
                }
                
            }
                parentTable.repositionNow = true;
            
        }
        else
        {
            GameDebug.LogWarning("Prefab not set");
        }
        // With no box entries the screen goes straight to OpenCardMenu.
        if (t == 0)
        {
            MenuController.GetInstance().EnterMenu("OpenCardMenu");
        }
        // Six or more boxes show the arrows; five or fewer hide them.
        if (t > 5)
        {
            foreach (GameObject g in arrows)
            {
                NGUITools.SetActive(g, true);
            }
        }
        else
        {
          

            foreach (GameObject g in arrows)
            {
                NGUITools.SetActive(g, false);
            }
        }
    }
    /// <summary>
    /// Does nothing unless an EquipmentDetail instance exists.
    /// </summary>
    public void ClickIconItem(IconItem item)
    {
        if (EquipmentDetail.GetInstance())
        {

            EquipmentDetail.GetInstance().EnterCurrentPanel(item.dataPointer);

        }

    }
    void ShowFullBagTips()
    {
        TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
        // The tip title is the localized string for the key "PuterrorWithBagFull".
        args.title = Localization.Get("PuterrorWithBagFull");
        EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", (object)args, 260, null, null);

    }
    void OnClickBoxItem(BoxItemView boxItem)
    {
        // Already-open boxes are ignored, and the box is marked open and its button disabled
        // before its view updates, so repeated clicks do nothing.
        if (boxItem.boxstate == BoxItemView.BoxState.open) return;


        if (AudioManager.GetInstance())
        {
            AudioManager.GetInstance().PlayAudio("OpenBox", null);
        }
        boxItem.boxstate = BoxItemView.BoxState.open;
        boxItem.itemClick.isEnabled = false;
        bool finished = true;

        if (finished)
        {
            NGUITools.SetActive(nextButton, true);

            NGUITools.SetActive(openAllButton, false);
        }
        boxItem.UpdateOpenView();
    }

    /// <summary>
    /// Skips the timed animation and shows the rewards at once.
    /// </summary>
    public void OnClickOpenAll()
    {
        if (AudioManager.GetInstance())
        {
            AudioManager.GetInstance().PlayAudio("OpenBox", null);
        }

        CreateIconInstance();

        NGUITools.SetActive(nextButton, true);
 
       
        NGUITools.SetActive(openAllButton, false);
    }


    public void EnterNextMenu()
    {
        // Closes the current panel before entering SNSMenu.
        MenuController.GetInstance().PopPanel();
        MenuController.GetInstance().EnterMenu("SNSMenu");
    }
  
    /// <summary>
    /// Adds one icon child per reward item and, for items that implement IResDataGetter, also a
    /// reward-box instance bound to that item; other items keep a bare icon.
    /// </summary>
    public void CreateIconInstance()
    {

        GameDebug.Log(rewardItemList.Count);
       
        int t = 0;
        for (int i=0;i<rewardItemList.Count;i++)
        {
            GameObject obj = NGUITools.AddChild(parentTable.gameObject, iconPrefab);
           
            IconItem item = obj.GetComponent<IconItem>();
            if (item != null && rewardItemList[i] is IResDataGetter)
            {
                GameObject rewardBox = GameObject.Instantiate(rewardBoxPrefeb) as GameObject;
                boxes3D = rewardBox.GetComponentsInChildren<Rigidbody>(true);
                Debug.LogError(boxes3D.Length);
                boxes3D[t].gameObject.SetActive(true);

                // Writes into the arrays created by CreateBoxesInstance, so that method must have
                // run first, which OnEnable ensures.
                boxAnimations[i] = boxes3D[1].GetComponentsInChildren<Animation>(true)[0];
                boxOpenState[i] = boxes3D[1].GetComponentsInChildren<BoxCollider2D>(true)[0];
                rewardBox.transform.parent = parentTable.transform;
                rewardBox.transform.localScale = Vector3.one;
                rewardBox.transform.localPosition = Vector3.zero;


                IResDataGetter dataGetter = rewardItemList[i] as IResDataGetter;
                Item rewardItem = rewardItemList[i];
                item.owner = null;
                item.dataPointer = dataGetter;
                EventDelegate ed = new EventDelegate(this, "ClickIconItem");
                ed.parameters[0] = new EventDelegate.Parameter(item, null);

                item.iconButton.onClick.Clear();
              EventDelegate.Add(item.iconButton.onClick, ed);
                item.iconButton.normalSprite = dataGetter.GetIconName();
                item.icon.spriteName = dataGetter.GetIconName();


                // Counts of 0 or 1 show no number; a count of 3 shows "3".
                if (rewardItem.number <= 1)
                {
                    item.iconNumber.text = string.Empty;
                }
                else
                {
                    item.iconNumber.text = rewardItem.number.ToString();
                }
            }
        }

    }

}
