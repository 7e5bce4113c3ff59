/*
 * Applies the props saved in the player's bag to a battle. ShowProp parses the saved "Bag" string
 * of '/'-separated "id|count" entries and keeps those with a positive count. It splits them by id:
 * 206, 208 and 209 go to the active list, and all others go to the passive list. Passive props
 * become clickable icons used on demand through OnClickUse; active ones are applied once when the
 * StartGame event fires. StartGame also starts delayed coroutines for a start-item check and, when
 * the config enables it, recharge pop-ups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using gamedef;
using SocialPlatform;

public class PropItemForBattleBag : BaseSingleton<PropItemForBattleBag>
{
    /// <summary>
    /// The numeric values are prop IDs from the bag data, and member names are passed as strings to
    /// PropSystem.NormalItem, so renaming a member changes what gets used.
    /// </summary>
    public enum PropType
    {
        None,
        Magnet = 201,
        Shield = 202,
        Alchemy = 203,
        AttackAddProp = 204,
        DefenseAddProp = 205,
        AddHP = 209,
        AddMP = 208,
        StartBoost = 207,
        EndBoost = 206,
    }

    /// <summary>
    /// Bag entries are kept in their raw "id|count" form; UseActiveProp reads this list at game
    /// start.
    /// </summary>
    private List<string> activeUse = new List<string>();
    private List<string> passiveUse = new List<string>();

    /// <summary>
    /// Set by an EndBoost prop at game start; this class does not read it.
    /// </summary>
    public bool isDiedUsed = false;
    void OnEnable()
    {
        GlobalEvent.StartGame += StartGame;
    }

    void OnDisable()
    {
        GlobalEvent.StartGame -= StartGame;
    }
    void Start()
    {
        ShowProp();
    }

    public void ShowProp()
    {
        string data = SaveDataManager.Instance.Get<string>("Bag");

        string[] bagStr = data.Split('/');
        if (bagStr.Length == 0)
        {
            return;
        }
        else
        {
            for (int i = 0; i < bagStr.Length; i++)
            {
                // Empty segments, such as one after a trailing '/', are skipped.
                if (bagStr[i] == string.Empty)
                {
                    continue;
                }
                else
                {
                    string[] temp = bagStr[i].Split('|');

                    UInt32 id = UInt32.Parse(temp[0]);
                    if (id == 206 || id == 208 || id == 209)
                    {
                        if (int.Parse(temp[1]) > 0)
                        {
                            activeUse.Add(bagStr[i]);
                        }
                    }
                    else
                    {
                        if (int.Parse(temp[1]) > 0)
                        {
                            passiveUse.Add(bagStr[i]);
                        }
                    }
                }
            }
            InitPassiveProp();

            // Each entry with a positive count, active or passive, is passed to SaveBagData with
            // -1.
            SaveData(bagStr);
        }


    }

    void InitPassiveProp()
    {
        if (passiveUse.Count == 0)
        {
            return;
        }

        for (int i = 0; i < passiveUse.Count; i++)
        {
            string[] temp = passiveUse[i].Split('|');
            UInt32 id = UInt32.Parse(temp[0]);

            ItemDefine itemDef = ItemConfigHelper.Instance.Get(id);
            if (itemDef == null)
            {
                continue;
            }

            // The slot index is i even when earlier entries were skipped for lacking an item
            // definition.
            Transform icon = UITools.GetChildInstantiate(i, transform);
            UITools.AddChild(icon.gameObject, transform, 1f);
            icon.FindChild("Icon").GetComponent<UISprite>().spriteName = itemDef.IconName;
            icon.gameObject.SetActive(true);
            // The icon's name holds the prop id, which OnClickUse parses back.
            icon.name = temp[0];

            UIEventListener.Get(icon.gameObject).onClick = OnClickUse;
        }
        transform.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Each icon is single use: it is hidden and the grid repositioned before the prop takes
    /// effect. Clicks are ignored while the game is paused with a time scale of 0.
    /// </summary>
    private void OnClickUse(GameObject go)
    {
        //如果游戏暂停则无法使用炼金术
        if (Time.timeScale == 0)
        {
            return;
        }
        go.SetActive(false);
        transform.GetComponent<UIGrid>().Reposition();

        int goId = int.Parse(go.name);

        if (goId == (int)PropType.Alchemy)
        {
            PropSystem.Instance.Alchemy();
        }
        else if (goId == (int)PropType.StartBoost)
        {
            // StartBoost is passed as "Boost" rather than by its member name.
            PropSystem.Instance.NormalItem("Boost");
        }
        else
        {
            // Any other id is passed by its PropType name, e.g. 201 as "Magnet".
            PropSystem.Instance.NormalItem(((PropType)goId).ToString());
        }
    }

    private void UseActiveProp()
    {
        if (activeUse.Count == 0)
        {
            return;
        }

        for (int i = 0; i < activeUse.Count; i++)
        {
            string[] temp = activeUse[i].Split('|');
            int id = int.Parse(temp[0]);
            PropType propType = (PropType)id;
            // Ids outside the four cases are ignored.
            switch (propType)
            {
                case PropType.AddHP:
                    PropSystem.Instance.UseHP();
                    break;
                case PropType.AddMP:
                    PropSystem.Instance.UseSkill();
                    break;
                case PropType.StartBoost:
                    PropSystem.Instance.NormalItem("Boost");
                    break;
                case PropType.EndBoost:
                    isDiedUsed = true;
                    break;
            }
        }
    }

    void SaveData(string[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i] == string.Empty)
            {
                continue;
            }
            else
            {
                string[] numbers = data[i].Split('|');
                var iid = int.Parse(numbers[0]);
                if (int.Parse(numbers[1]) > 0)
                {
                    SaveDataManager.Instance.SaveBagData(new SaveDataManager.BagData(iid, -1));
                }
            }
        }
    }

    void StartGame()
    {
        // GameMain's flag stops active props from being applied again if StartGame fires more than
        // once.
        if (GameMain.Instance.usedProp) return;
        Logger.Log("游戏开始");
        UseActiveProp();
        GameMain.Instance.usedProp = true;
        StartCoroutine(CheckStartUseSkill());

        if (ConfigLoader.Config.GameConfig.Property[0].DisplayPopups)
            StartCoroutine(DelayShowRecharge());
    }

    public IEnumerator DelayShowRecharge()
    {
        // WaitForSeconds uses scaled time, so after the first pop-up sets timeScale to 0, the
        // second wait does not advance until time resumes.
        yield return new WaitForSeconds(1.5f);
        // Pop-ups appear only once the "NewGuide" key exists; each pauses the game and shows the
        // full-screen mask.
        if (PlayerPrefs.HasKey("NewGuide"))
        {
            Time.timeScale = 0f;
            UIManager.Instance.OpenUI("RechargePackage", new object[] { 60003 });
            GameStartContoller.Instance.infoGUI.maskAll.SetActive(true);
        }
        GameConfigDefine def = ConfigLoader.Config.GameConfig.Property[0];
        yield return new WaitForSeconds(def.PopPackageTime);

        if (PlayerPrefs.HasKey("NewGuide"))
        {
            Time.timeScale = 0f;
            UIManager.Instance.OpenUI("RechargePackage", new object[] { 60004 });
            GameStartContoller.Instance.infoGUI.maskAll.SetActive(true);
        }
    }

    /// <summary>
    /// Waits 2 seconds, then applies DefenseAddProp if it is the player's selected start item, ID
    /// 205.
    /// </summary>
    IEnumerator CheckStartUseSkill()
    {
        yield return new WaitForSeconds(2f);
        var id = (int)LocalMode.Instance.playerInfo.StartUseItem.ItemID;

        if (id == 205)
        {
            PropSystem.Instance.NormalItem(PropType.DefenseAddProp.ToString());
        }
    }
}
