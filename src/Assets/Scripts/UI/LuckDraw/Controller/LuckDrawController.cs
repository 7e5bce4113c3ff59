/*
 * Runs a card draw screen. Start picks up to eight reward entries from the LuckDraw config by
 * random roll, deals them face up into the grid, then turns them face down and makes them
 * clickable. A card click is handled by LuckDrawItem, which sets currentDef and itemIndex and
 * raises OnClickCard; the controller then reveals the other cards and grants the chosen entry. The
 * reward button grants the remaining entries, either free in two guide cases or after a shop
 * purchase, and either close button loads the main scene. Two side purchase panels are filled from
 * shop entries.
 */
using DG.Tweening;
using gamedef;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LuckDrawController : BaseSingleton<LuckDrawController>
{
    /// <summary>
    /// Parent of the card objects; child order is the on-screen order, and it is what itemIndex and
    /// the grid loops index into.
    /// </summary>
    public Transform grid;
    Transform close;
    public GameObject button;
    UILabel price;
    UILabel consumeType;
    Transform moneyBuy;
    Transform pkBuy;
    /// <summary>
    /// Second close button, shown once the reward button has granted the remaining entries or its
    /// purchase has failed.
    /// </summary>
    public Transform close1;

    /// <summary>
    /// The drawn entries, in creation order until GetItem sorts them in place by GetRate.
    /// </summary>
    List<LuckDrawDefine> data;

    /// <summary>
    /// Entry granted by the card click; LuckDrawItem sets it before raising OnClickCard.
    /// </summary>
    public LuckDrawDefine currentDef = null;
    Transform mask;
    /// <summary>
    /// Sibling index of the chosen card after LuckDrawItem's swap; the reveal loops skip it because
    /// that card is already open.
    /// </summary>
    public int itemIndex;

    #region Ctor
    /// <summary>
    /// Raised through DispatchOnClickCard from LuckDrawItem, and only handled while this object is
    /// enabled.
    /// </summary>
    private event Action OnClickCard;

    public void DispatchOnClickCard()
    {
        if (OnClickCard != null)
        {
            OnClickCard();
        }
    }
    void Awake()
    {
        base.Awake();

        grid = transform.FindChild("Grid");
        close = transform.FindChild("Close");
        close1 = transform.FindChild("Close1");
        mask = transform.FindChild("Mask");
        price = transform.FindChild("Price").GetComponent<UILabel>();
        consumeType = transform.FindChild("ConsumeType").GetComponent<UILabel>();
        button = transform.FindChild("Button").gameObject;
        moneyBuy = transform.FindChild("MoneyBuyNGUI");
        pkBuy = transform.FindChild("PackageNGUI");
    }

    void Start()
    {
        // Shop entry 91011 prices the reward button, and the same entry is charged in
        // OnClickButton.
        ShopDefine shopDef = ShopConfigHelper.Instance.Get(91011);
        float curPrice = ShopController.GetItemPrice(shopDef);
        price.text = curPrice.ToString();
        // The ConsumeType values 2 and 1 each pick their own currency word, and any other value
        // picks a third.
        consumeType.text = shopDef.ConsumeType == 2 ? "元宝" : shopDef.ConsumeType == 1 ? "金币" : "元";
        // The button stays disabled until OpenAllCard enables it after a card has been chosen.
        SetButtonStatus(button, false);
        StartCoroutine(InitLuckDrawItem());

        UIEventListener.Get(button).onClick = OnClickButton;
        UIEventListener.Get(close.gameObject).onClick = OnClickClose;
        UIEventListener.Get(close1.gameObject).onClick = OnClickClose;
        button.name = "Reward";

        InitBoxPropInfor();
    }

    private void OnEnable()
    {
        GlobalEvent.OpenUI += OpenUI;
        GlobalEvent.CloseUI += CloseUI;
        // Subscribing here and unsubscribing in OnDisable keeps _OnClickCard from running while
        // the screen is disabled.
        OnClickCard += _OnClickCard;
    }

    private void OnDisable()
    {
        GlobalEvent.OpenUI -= OpenUI;
        GlobalEvent.CloseUI -= CloseUI;
        OnClickCard -= _OnClickCard;
    }

    void OpenUI(string uiName)
    {
        if (uiName == "Dialog")
        {
            mask.gameObject.SetActive(true);
        }
    }

    void CloseUI(string uiName)
    {
        if (uiName == "Dialog")
        {
            mask.gameObject.SetActive(false);
            // Re-enables the reward button that OnClickButton disabled, so closing the dialog
            // allows another try.
            button.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Deals the cards face up 0.25 s apart, waits one second, then turns them face down 0.2 s
    /// apart. Their colliders are enabled only after that, so no card can be picked during the
    /// deal.
    /// </summary>
    IEnumerator InitLuckDrawItem()
    {
        List<LuckDrawDefine> def = ConfigLoader.Config.LuckDraw.Property;
        List<LuckDrawDefine> list = GetIDByRate(def);
        data = list;
        for (int i = 0; i < list.Count; i++)
        {
            var item = UITools.GetChildInstantiate(i, grid);
            UITools.AddChild(item.gameObject, grid, 1.0f);
            // Naming each card by its entry ID lets LuckDrawItem find the winning card by name.
            item.name = list[i].ID.ToString();
            item.GetComponent<LuckDrawItem>().Show(list[i]);
            // Repositions after each add so the grid lays out the new card before the next one
            // appears.
            grid.GetComponent<UIGrid>().Reposition();
            yield return new WaitForSeconds(0.25f);
        }
        yield return new WaitForSeconds(1.0f);
        for (int i = 0; i < grid.childCount; i++)
        {
            grid.GetChild(i).GetComponent<LuckDrawItem>().CloseCard();
            yield return new WaitForSeconds(0.2f);
        }
        for (int i = 0; i < grid.childCount; i++)
        {
            grid.GetChild(i).GetComponent<BoxCollider>().enabled = true;
        }

        //新手引导
        if (LocalMode.Instance.Level == LevelType.LevelIn)
        {
            // The guide step fires when no guide progress is saved yet, or at guide step 12 on
            // level 10002.
            if (!PlayerPrefs.HasKey("NewGuide"))
            {
                GlobalEvent.DispatchNewGuideCallback(NewGuideTrigger.NewGuideType.Attack);
            }
            else
            {
                if (LocalMode.Instance.NewGuideID == 12 && LocalMode.Instance.playerInfo.LevelID == 10002)
                {
                    GlobalEvent.DispatchNewGuideCallback(NewGuideTrigger.NewGuideType.Attack);
                }
            }
        }
    }

    /// <summary>
    /// Keeps each entry whose Rate is at least a roll in [0, 1.01]. If more than eight are kept,
    /// they are cut down to the eight with the highest Rate. If fewer are kept, a second pass rolls
    /// in [0, 1.1], skips entries already kept, and fills up to eight. The result can still hold
    /// fewer than eight.
    /// </summary>
    List<LuckDrawDefine> GetIDByRate(List<LuckDrawDefine> def)
    {
        List<LuckDrawDefine> list = new List<LuckDrawDefine>();
        foreach (var d in def)
        {
            // Example: a Rate of 0.5 survives only rolls up to 0.5, so about half the time, and a
            // Rate of 1.0 loses only to rolls between 1.0 and 1.01.
            float result = UnityEngine.Random.Range(0f, 1.01f);
            if (d.Rate >= result)
            {
                //新手关不能抽到ID为103的奖励
                if (LocalMode.Instance.NewGuideID <= 11)
                {
                    if (d.LinkID == 103)
                    {
                        continue;
                    }
                }

                list.Add(d);
            }
        }

        if (list.Count >= 8)
        {
            if (list.Count == 8)
            {
                return list;
            }
            else
            {
                // The ascending sort puts the lowest Rate first, so removing index 0 drops it;
                // eleven kept entries lose their three lowest-Rate ones.
                list.Sort(new CompareRate());
                while (list.Count > 8)
                {
                    list.Remove(list[0]);
                }
                return list;
            }
        }

        foreach (var e in def)
        {
            // The wider roll range makes this pass slightly stricter than the first for the same
            // Rate.
            float result = UnityEngine.Random.Range(0f, 1.1f);
            if (e.Rate >= result && !list.Contains(e))
            {
                //新手关不能抽到ID为103的奖励
                if (LocalMode.Instance.NewGuideID <= 11)
                {
                    if (e.LinkID == 103)
                    {
                        continue;
                    }
                }

                list.Add(e);
                // Stops as soon as eight are held, so entries later in the config only fill
                // leftover slots.
                if (list.Count == 8)
                {
                    return list;
                }
            }
        }

        return list;
    }

    /// <summary>
    /// The winner is the entry with the highest GetRate. The sort reorders data in place, and
    /// List.Sort is unstable, so among equal GetRate values it is not fixed which one ends last.
    /// </summary>
    public LuckDrawDefine GetItem()
    {
        data.Sort(new CompareGetRate());
        return data[data.Count - 1];
    }

    /// <summary>
    /// Disables every card collider so only one card can be chosen per draw.
    /// </summary>
    public void CloseCardClick()
    {
        for (int i = 0; i < grid.childCount; i++)
        {
            grid.GetChild(i).GetComponent<BoxCollider>().enabled = false;
        }
    }


    /// <summary>
    /// Besides toggling the collider, tints the button and its first child white when enabled and
    /// black when disabled.
    /// </summary>
    public void SetButtonStatus(GameObject button, bool isEnable)
    {
        button.GetComponent<BoxCollider>().enabled = isEnable;
        button.GetComponent<UISprite>().color = isEnable ? Color.white : Color.black;
        button.transform.GetChild(0).GetComponent<UISprite>().color = isEnable ? Color.white : Color.black;
    }

    /// <summary>
    /// Runs after a card is picked: it starts revealing the remaining cards and grants the picked
    /// entry at once.
    /// </summary>
    void _OnClickCard()
    {
        StartCoroutine(OpenAllCard());
        SaveDataAllItems(currentDef);
    }

    void OnClickButton(GameObject go)
    {
        // Disabled first so repeated clicks cannot start a second grant or purchase.
        go.GetComponent<BoxCollider>().enabled = false;
        ShopDefine shopDef = ShopConfigHelper.Instance.Get(91011);

        // With no saved guide progress the remaining entries are granted free. The item is skipped
        // because its ID was already granted when its card was clicked.
        if (PlayerPrefs.HasKey("NewGuide") == false)
        {
            LuckDrawDefine item = GetItem();
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].ID != item.ID)
                {
                    SaveDataAllItems(data[i]);
                }

                if (i != itemIndex)
                {
                    var tb = grid.GetChild(i).GetComponent<LuckDrawItem>();
                    tb.OpenCard();
                    tb.buySuccess.gameObject.SetActive(true);
                }
            }
            go.SetActive(false);
            close1.gameObject.SetActive(true);

            // Only this first pass saves guide progress and also removes the Actor and
            // CurrentActor keys.
            BaseSingleton<SaveDataManager>.Instance.Save((int)LocalMode.Instance.NewGuideID, "NewGuide");
            BaseSingleton<SaveDataManager>.Instance.DeleteKey("Actor");
            BaseSingleton<SaveDataManager>.Instance.DeleteKey("CurrentActor");
            return;
        }

        // Guide step 15 also grants free, but it saves progress first and keeps the actor keys.
        if (LocalMode.Instance.NewGuideID == 15)
        {
            BaseSingleton<SaveDataManager>.Instance.Save((int)LocalMode.Instance.NewGuideID, "NewGuide");
            LuckDrawDefine item = GetItem();
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].ID != item.ID)
                {
                    SaveDataAllItems(data[i]);
                }

                if (i != itemIndex)
                {
                    var tb = grid.GetChild(i).GetComponent<LuckDrawItem>();
                    tb.OpenCard();
                    tb.buySuccess.gameObject.SetActive(true);
                }
            }
            go.SetActive(false);
            close1.gameObject.SetActive(true);
            return;
        }

        // Otherwise the reward is bought with shop entry 91011. On success the remaining entries
        // are granted and revealed; on failure only close1 is shown. Both paths set
        // BattleUIPackage.buyCall to a delegate that restores Time.timeScale to 1.
        ShopController.CheckBuy(shopDef, ShopController.GetItemPrice(shopDef), (ConsumeType)shopDef.ConsumeType, delegate
        {
            LuckDrawDefine item = GetItem();

            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].ID != item.ID)
                {
                    SaveDataAllItems(data[i]);
                }

                if (i != itemIndex)
                {
                    var tb = grid.GetChild(i).GetComponent<LuckDrawItem>();
                    tb.OpenCard();
                    tb.buySuccess.gameObject.SetActive(true);
                }
            }
            BaseSingleton<BattleUIPackage>.Instance.buyCall = delegate
            {
                Time.timeScale = 1.0f;
            };
            go.SetActive(false);
            close1.gameObject.SetActive(true);
        }, false, delegate
        {
            BaseSingleton<BattleUIPackage>.Instance.buyCall = delegate
            {
                Time.timeScale = 1.0f;
            };
            close1.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// Flips the other cards 0.2 s apart and repeats the guide check. Only then does it enable the
    /// reward button and show the close button.
    /// </summary>
    IEnumerator OpenAllCard()
    {
        for (int i = 0; i < grid.childCount; i++)
        {
            if (i != itemIndex)
            {
                grid.GetChild(i).GetComponent<LuckDrawItem>().OpenCard();
            }

            yield return new WaitForSeconds(0.2f);
        }

        //新手引导
        if (LocalMode.Instance.Level == LevelType.LevelIn)
        {
            if (!PlayerPrefs.HasKey("NewGuide"))
            {
                GlobalEvent.DispatchNewGuideCallback(NewGuideTrigger.NewGuideType.Attack);
            }
            else
            {
                if (LocalMode.Instance.NewGuideID == 12 && LocalMode.Instance.playerInfo.LevelID == 10002)
                {
                    GlobalEvent.DispatchNewGuideCallback(NewGuideTrigger.NewGuideType.Attack);
                }
            }
        }

        SetButtonStatus(BaseSingleton<LuckDrawController>.Instance.button, true);
        close.gameObject.SetActive(true);
    }


    #region Data
    /// <summary>
    /// Looks LinkID up in the item, equipment and actor tables in that order and saves it to the
    /// first one that matches; an ID found in none is not saved.
    /// </summary>
    void SaveDataAllItems(LuckDrawDefine def)
    {
        ItemDefine item = ItemConfigHelper.Instance.Get(def.LinkID);
        if (item != null)
        {
            // Bag entries store the entry's Count, while equipment and actors are saved without a
            // count.
            SaveDataManager.BagData data = new SaveDataManager.BagData(0, 0);
            data.ID = (int)def.LinkID;
            data.Count = def.Count;
            BaseSingleton<SaveDataManager>.Instance.SaveBagData(data);
            return;
        }

        var equip = EquipLevelConfigHelper.Instance.Get(def.LinkID.ToString());
        if (equip != null)
        {
            SaveDataManager.EquipData data = new SaveDataManager.EquipData((int)def.LinkID, 0);
            BaseSingleton<SaveDataManager>.Instance.SaveEquipData(data);
            return;
        }

        var actorDef = ActorConfigHelper.Instance.Get(def.LinkID);
        if (actorDef != null)
        {
            BaseSingleton<SaveDataManager>.Instance.SavePlayerActor(actorDef.ID);
        }
    }
    #endregion

    void OnClickClose(GameObject go)
    {
        // IsLevel is set only inside a level once guide progress exists; MainUI loads in every
        // case.
        if (LocalMode.Instance.Level == LevelType.LevelIn && PlayerPrefs.HasKey("NewGuide"))
        {
            LocalMode.Instance.IsLevel = true;
        }
        Loader.LoadScene("MainUI");
    }
    #endregion

    private class CompareRate : IComparer<LuckDrawDefine>
    {
        public int Compare(LuckDrawDefine x, LuckDrawDefine y)
        {
            // Compares Rate truncated to hundredths, so 0.505 and 0.509 both become 50 and count
            // as equal.
            return (int)(x.Rate * 100) - (int)(y.Rate * 100);
        }
    }

    private class CompareGetRate : IComparer<LuckDrawDefine>
    {
        public int Compare(LuckDrawDefine x, LuckDrawDefine y)
        {
            // Uses the same hundredths truncation on GetRate; GetItem relies on it.
            return (int)(x.GetRate * 100) - (int)(y.GetRate * 100);
        }
    }

    #region 购买菜单相关
    void InitBoxPropInfor()
    {
        // Shop entries 40001 and 10001 fill the two side purchase panels.
        InitMoneyBuyInfor(moneyBuy, 40001);
        InitPackageBuyInfor(pkBuy, 10001);
    }

    public static void InitMoneyBuyInfor(Transform trans, uint shopId)
    {
        ShopDefine shop = ShopConfigHelper.Instance.Get(shopId);
        // A zero price marks the offer as free; isOpen is then false, which suppresses the
        // purchase sound and is also passed to CheckBuy.
        bool isOpen = ShopController.GetItemPrice(shop) == 0 ? false : true;
        trans.GetComponent<MoneyBuyDialogToNGUI>().Show(shop, delegate
        {
            ShopController.CheckBuy(shop, ShopController.GetItemPrice(shop), (ConsumeType)shop.ConsumeType, delegate
            {
                if (isOpen)
                {
                    BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.buyComplete_001);//成功 音效
                }

                SaveDataManager.BagData data = new SaveDataManager.BagData(0, 0);
                data.ID = (int)shop.LinkID;
                data.Count = shop.Count;
                // Adds the shop entry's LinkID with its Count to the bag.
                BaseSingleton<SaveDataManager>.Instance.SaveBagData(data);

                BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                BaseSingleton<BattleUIPackage>.Instance.buyCall = delegate
                {
                    BaseSingleton<BattleUIPackage>.Instance.onSDK = true;
                    Time.timeScale = 1.0f;
                };
            }, isOpen, delegate
            {
                BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
                BaseSingleton<BattleUIPackage>.Instance.buyCall = delegate
                {
                    BaseSingleton<BattleUIPackage>.Instance.onSDK = true;
                    Time.timeScale = 1.0f;
                };
            });
        }, shop.Count + "元宝");
    }

    public static void InitPackageBuyInfor(Transform trans, uint shopId)
    {
        ShopDefine shop = ShopConfigHelper.Instance.Get(shopId);
        // Only hands the shop entry to the panel; no purchase callbacks are attached here.
        trans.GetComponent<PackageItemBuyToNGUI>().Show(shop);
    }
    #endregion
}
