/*
 * Shows the in-battle gift-pack popups and owns the callback that ends them. Start reads a
 * slash-separated list of shop ids from game config, shows or hides the two fixed box buttons by
 * guide progress, and wires three buttons. Each button handler refuses to run while Time.timeScale
 * is 0, then pauses time, sets onSDK false and opens the big or small panel through OpenUI. It
 * then installs buyCall, which PackageBigController.CloseUI invokes to resume time, so the panel
 * and this class share Time.timeScale, onSDK and buyCall.
 */
using UnityEngine;
using gamedef;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class BattleUIPackage : BaseSingleton<BattleUIPackage>
{
    //外部条件
    public Action buyCall;
    public GameObject big;
    public GameObject small;
    GameObject wlbx;
    GameObject wlzz;
    GameObject activity;

    public Transform mask;
    public GameObject newGuide;

    /// <summary>
    /// Position in shopId of the next pack the activity button shows; it wraps back to 0 after the
    /// last entry.
    /// </summary>
    int index;
    public bool isDead;


    //对外接口
    [HideInInspector]
    public bool onSDK = true;

    /// <summary>
    /// Filled once in Start and never changed afterwards; when it is empty, OpenActivity only
    /// undoes its pause and shows nothing.
    /// </summary>
    List<uint> shopId = new List<uint>();
    void Awake()
    {
        base.Awake();

        big = transform.FindChild("PackageBig").gameObject;
        small = transform.FindChild("PackageSmall").gameObject;

        wlbx = UITools.RecursiveSearch(transform.parent.parent, "Item_WLBX").gameObject;
        wlzz = UITools.RecursiveSearch(transform.parent.parent, "Item_WLZZ").gameObject;

        activity = UITools.RecursiveSearch(transform.parent.parent, "Btn_Activity").gameObject;
    }

    void Start()
    {
        // For example "40001/80002/50001" yields three ids; an empty segment, such as one left by
        // a trailing slash, makes uint.Parse throw.
        string ids = ConfigLoader.Config.GameConfig.Property[0].Activity;
        string[] idSplit = ids.Split('/');
        for (int i = 0; i < idSplit.Length; i++)
        {
            shopId.Add(uint.Parse(idSplit[i]));
        }

        InitBox();

        UIEventListener.Get(wlbx).onClick = (go) =>
        {
            OpenWLBX();
        };

        UIEventListener.Get(wlzz).onClick = (go) =>
        {
            OpenWLZZ();
        };

        UIEventListener.Get(activity).onClick = (go) =>
        {
            OpenActivity();
        };
    }

    public void CloseUI()
    {
        big.SetActive(false);
        small.SetActive(false);
    }

    public bool HasPackage()
    {
        if (big.activeSelf || small.activeSelf)
        {
            return true;
        }
        return false;
    }

    void OpenActivity()
    {
        // A timeScale of 0 marks a popup as already open, so a second click while paused is
        // ignored.
        if (Time.timeScale == 0)
        {
            return;
        }

        Time.timeScale = 0;

        if (shopId.Count <= 0)
        {
            Time.timeScale = 1f;
            return;
        }

        ////只有一次礼包的ID
        if (shopId[index] == 80001)
        {
            // Once the first-recharge mark is saved, index moves one step past 80001; with the
            // single-entry list [80001] the modulo brings it straight back to 80001.
            int buyMark = SaveDataManager.Instance.Get<int>(SaveDataManager.Mark.FirstRecharge);
            if (buyMark > 0)
            {
                index = (index + 1) % shopId.Count;
            }
        }

        onSDK = false;

        // Ids 40001–40006 use the small panel's content-only view, ids 80001–80005 use the big
        // panel, and any other id uses the small panel, all opened as free.
        if (shopId[index] >= 40001 && shopId[index] <= 40006)
        {
            OpenUI(shopId[index], Type.NoItem, true);
        }
        else if (shopId[index] >= 80001 && shopId[index] <= 80005)
        {
            OpenUI(shopId[index], Type.Big, true);
        }
        else
        {
            OpenUI(shopId[index], Type.Small, true);
        }

        // Cyclic advance: with three ids, index runs 0, 1, 2, 0.
        index++;
        if (index >= shopId.Count)
        {
            index = 0;
        }

        if (shopId.Count <= 0)
        {
            activity.SetActive(false);
        }

        buyCall = null;
        // This callback only resumes time and leaves onSDK false, so PackageBigController.CloseUI
        // does not restore the Buy button size after an activity pack.
        buyCall = () =>
        {
            Time.timeScale = 1f;
        };
    }


    public enum Type
    {
        Big,
        Small,
        NoItem
    }

    /// <summary>
    /// Activates exactly one panel: Big and Small call Show, while NoItem reuses the small panel
    /// with ShowContent. An id missing from the shop config returns before either panel changes.
    /// </summary>
    public void OpenUI(uint shopID, Type type, bool isFree = false)
    {
        ShopDefine shopDef = ShopConfigHelper.Instance.Get(shopID);
        if (shopDef == null)
        {
            return;
        }

        switch (type)
        {
            case Type.Small:
                big.SetActive(false);
                small.SetActive(true);
                small.transform.GetComponent<PackageSmallController>().Show(shopDef, isFree);
                break;
            case Type.Big:
                big.SetActive(true);
                small.SetActive(false);
                big.transform.GetComponent<PackageBigController>().Show(shopDef, isFree);
                break;
            case Type.NoItem:
                big.SetActive(false);
                small.SetActive(true);
                small.transform.GetComponent<PackageSmallController>().ShowContent(shopDef, isFree);
                break;
            default:
                break;
        }
    }

    void InitBox()
    {
        // Both boxes stay hidden until NewGuideID reaches 12.
        if (LocalMode.Instance.NewGuideID < 12)
        {
            wlbx.SetActive(false);
            wlzz.SetActive(false);
        }
        else
        {
            wlbx.SetActive(true);
            wlzz.SetActive(true);
        }
    }

    void OpenWLBX()
    {
        if (Time.timeScale == 0)
        {
            return;
        }

        Time.timeScale = 0;

        onSDK = false;

        // Fixed pack 80004, opened without isFree, so the big panel rolls no bonus gold.
        OpenUI(80004, Type.Big);

        buyCall = null;
        // CloseUI runs this callback before it checks onSDK, so setting it true here lets the
        // panel restore its Buy button size on the same close.
        buyCall = () =>
        {
            onSDK = true;

            InitBox();

            Time.timeScale = 1f;
        };
    }

    void OpenWLZZ()
    {
        if (Time.timeScale == 0)
        {
            return;
        }

        Time.timeScale = 0;

        onSDK = false;

        // Same flow as OpenWLBX, for fixed pack 80005.
        OpenUI(80005, Type.Big);

        buyCall = null;
        buyCall = () =>
        {
            onSDK = true;

            InitBox();

            Time.timeScale = 1f;
        };
    }

}
