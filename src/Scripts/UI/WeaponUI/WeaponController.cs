/*
 * Singleton that holds the weapon screen's per-role equipment rules: it resolves the active role,
 * maps a role and weapon slot to equipment and level ids, and records which weapon is worn through
 * SaveDataManager. Save records are keyed by roleId * 10 + slot. On Start it first opens a package
 * dialog if the SDK package type asks for one, then wires the back image to close the UI, then
 * makes sure slot 1 has a save record.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using gamedef;

public class WeaponController : BaseSingleton<WeaponController> {

    #region variable
    private GameObject back;
    private int role_Id;
    #endregion
    void Awake()
    {
        base.Awake();
        BaseSingleton<MainTownController>.Instance.HideActorEffect();
    }
    void Start()
    {
        CheckPackageType();

        // Vector3.back * 850 puts the panel at z = -850 in its parent's space.
        transform.localPosition = Vector3.back * 850;
        back = UITools.RecursiveSearch(this.transform, "Image_Back").gameObject;
        UIEventListenerForUGUI.Get(back).onClick = (go) => { BaseSingleton<UIManager>.Instance.Close();};
        SetBaseEquip();
    }

    public void SetRoleId(int roleId)
    {
        role_Id = roleId;
    }

    public int GetRoleId()
    {
        // 0 is the default of an unset int field, so until SetRoleId is called the role shown by
        // the main town's actor switcher is used.
        if (role_Id==0)
        {
            return BaseSingleton<MainTownController>.Instance.switchActor.currentID;
        }
        return role_Id;
    }

    /// <summary>
    /// 获取对应武器的lvlid
    /// </summary>
    /// <param name="wpId"></param>
    /// <returns></returns>
    public int GetEquipLvlId(int wpId)
    {
        int firstEquipLvlId = 3001001;
        int roleID =GetRoleId();
        SaveDataManager.EquipData equip_data = BaseSingleton<SaveDataManager>.Instance.GetEquipData(((roleID * 10) + wpId).ToString());
        int addNum = 0;
        // With no save record the id is derived: addNum is 10 * (0 + 1 + ... + (wpId - 1)) and
        // each role gets a block offset of count * 150. Example: role 1002 and wpId 3 give 0 + 10
        // + 20 = 30, then 2 * 150 + 3001001 + 30 = 3001331; an unlisted role gets count 0, like
        // 1005.
        if (equip_data == null)
        {
            for (int i = 0; i < wpId; i++)
            {
                addNum += i * 10;
            }
            int count = 0;
            switch (roleID)
            {
                case 1001:
                    count = 4;
                    break;
                case 1002:
                    count = 2;
                    break;
                case 1003:
                    count = 3;
                    break;
                case 1004:
                    count = 1;
                    break;
                case 1005:
                    count = 0;
                    break;
                default:
                    break;
            }
            return count * 150 + firstEquipLvlId + addNum;
        }
        else
        {
            // A saved record stores the level id directly.
            return equip_data.ID;
        }
    }
    /// <summary>
    /// 获取对应Id下的装备id
    /// </summary>
    /// <param name="wpId"></param>
    /// <returns></returns>
    public int GetEquipId(int wpId)
    {
        // Example: role 1001 gives |1 - 5| * 5 = 20, so weapon 2 maps to 3022; role 1005 maps
        // weapon n to 3000 + n.
        int id = Mathf.Abs(GetRoleId() % 1000 - 5) * 5 + wpId + 3000;
        return id;
    }

    /// <summary>
    /// 获取武器开启最高等级
    /// </summary>
    /// <param name="wpId"></param>
    /// <returns></returns>
    public int GetEquipMaxLvl(int wpId)
    {
        gamedef.EquipDefine define = EquipConfigHelper.Instance.Get((uint)GetEquipId(wpId));
        return define.MaxLvl;
    }

    /// <summary>
    /// 判断是否达到顶级，达到ui应该进行调整
    /// </summary>
    /// <param name="wpId"></param>
    /// <param name="currentLvl"></param>
    /// <returns></returns>
    public bool IsEquipMaxLvl(int wpId,int currentLvl)
    {
        gamedef.EquipDefine define = EquipConfigHelper.Instance.Get((uint)GetEquipId(wpId));
        if (currentLvl>=define.MaxLvl)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 首次打开美元升级ui的时候调用，确保有一件装备处于穿戴状态
    /// </summary>
    public void SetBaseEquip()
    {
        //0 未装备 1已装备
        SaveDataManager.EquipData equip_data = BaseSingleton<SaveDataManager>.Instance.GetEquipData((WeaponController.Instance.GetRoleId() * 10 + 1).ToString());
        // Only creates the slot-1 record when it is absent, saving its default level id as worn,
        // so reopening the screen keeps existing progress.
        if (equip_data == null)
        {//第一次进入换装备
            BaseSingleton<SaveDataManager>.Instance.SaveEquipData(new SaveDataManager.EquipData(
            WeaponController.Instance.GetEquipLvlId(1), 1));
        }
    }

    /// <summary>
    /// 存储当前的装备,替换前一件装备
    /// </summary>
    /// <param name="newEquipId"></param>
    public void SaveCurrentEquipId(int newEquipId)
    {
        // The worn id is read before the new record is saved, so it still names the previous
        // equipment, which is then marked 0.
        int roleId = GetRoleId();
        //当前装备的装备id
        int currentEquipId = BaseSingleton<SaveDataManager>.Instance.GetUsedEquipData(roleId).ID;
        //将新的装备保存，设置装备状态为已装备
        BaseSingleton<SaveDataManager>.Instance.SaveEquipData(new SaveDataManager.EquipData(newEquipId, 1));
        //将之前的装备装备状态设置为未装备状态
        BaseSingleton<SaveDataManager>.Instance.SaveEquipData(new SaveDataManager.EquipData(currentEquipId, 0));
    }

    /// <summary>
    /// 获取当前的装备上的武器的武器索引
    /// </summary>
    /// <returns></returns>
    public int GetCurrentEquipIndex()
    {
        int roleId = GetRoleId();
        int currentEquipId= BaseSingleton<SaveDataManager>.Instance.GetUsedEquipData(roleId).ID;
        EquipLevelDefine equipCfgById = EquipLevelConfigHelper.Instance.Get(currentEquipId.ToString());
        if (equipCfgById != null)
        {
            //获取武器id的最后一位
            int weaponId = int.Parse(equipCfgById.WepId) % 10;
            return weaponId;
        }
        // Without a config for the worn id, slot 1 is assumed.
        return 1;
    }

    void CheckPackageType()
    {
        // Only the MoreDialog package type opens a dialog; the other two cases do nothing.
        switch (BaseSingleton<SDKManager>.Instance.PackageType)
        {
            case SDKManager.PackageTypeEnum.MoreDialog:
                // Keys use the roleId * 10 + slot format; the dialog id chosen depends on which of
                // the two records exists yet.
                SaveDataManager.EquipData eData = BaseSingleton<SaveDataManager>.Instance.GetEquipData("10055");
                if (eData == null)
                {
                    BaseSingleton<UIManager>.Instance.OpenUI("Package", 10007);
                }
                else
                {
                    SaveDataManager.EquipData eData2 = BaseSingleton<SaveDataManager>.Instance.GetEquipData("10045");
                    if (eData2==null)
                    {
                        BaseSingleton<UIManager>.Instance.OpenUI("Package",20008);
                    }
                    else
                    {
                        BaseSingleton<UIManager>.Instance.OpenUI("Package", 10001);
                    }
                }

                break;
            case SDKManager.PackageTypeEnum.LessDialog:

                break;
            case SDKManager.PackageTypeEnum.NormalDialog:

                break;
        }
    }


}
