/*
 * Drives the equip, upgrade-one-level and upgrade-to-max buttons for the weapon selected in the
 * parent WeaponMainInfor. Each action reads the selected slot's level id from WeaponController,
 * changes the save record under roleId * 10 + slot, and refreshes the main panel; when a weapon
 * reaches its top level, the upgrade buttons are hidden and the max marker is shown. Upgrades go
 * through ShopController.CheckBuy and are applied only in its success callback.
 */
using UnityEngine;
using UnityEngine.UI;
using gamedef;

public class WeaponLevelUp : MonoBehaviour {

    private GameObject equip;
    private GameObject hasEquip;
    private GameObject upOneLvl;
    private GameObject upMax;

    private Text upOneLvl_;
    private Text upMax_;

    private WeaponMainInfor main;

    private GameObject max;

    private ParticleSystem effectUp;

    void Awake()
    {
        // The panel sits two levels above this object; the max marker is searched under it, not
        // under this transform.
        main = transform.parent.parent.GetComponent<WeaponMainInfor>();
        max = UITools.RecursiveSearch(main.transform, "Image_HasMax").gameObject;
        equip = UITools.RecursiveSearch(this.transform, "Image_" + s_equip).gameObject;
        hasEquip = UITools.RecursiveSearch(this.transform, "Image_" + s_HasEquip).gameObject;
        upOneLvl = UITools.RecursiveSearch(this.transform, "Image_" + s_UpOneLvl).gameObject;
        upMax = UITools.RecursiveSearch(this.transform, "Image_" + s_UpMax).gameObject;
        upOneLvl_ = UITools.RecursiveSearch(this.transform, "Text_"+s_UpOneLvl).GetComponent<Text>();
        upMax_ = UITools.RecursiveSearch(this.transform, "Text_" + s_UpMax).GetComponent<Text>();
        effectUp = UITools.RecursiveSearch(this.transform, "weapon_UP").GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Field initializers run before Awake, so these names are already set when Awake builds the
    /// child names.
    /// </summary>
    private string s_equip= "Equip";
    private string s_UpOneLvl= "UpOneLvl";
    private string s_UpMax = "UpMax";
    private string s_HasEquip= "HasEquip";
    void Start()
    {
        UIEventListenerForUGUI.Get(equip).onClick = ChangeEquipState;
        UIEventListenerForUGUI.Get(upOneLvl).onClick = UpOne;
        UIEventListenerForUGUI.Get(upMax).onClick= UpMax;
    }

    void ChangeEquipState(GameObject go)
    {
        BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.Equip_weapon);
        int equipId= WeaponController.Instance.GetEquipLvlId(main.SelectWpID());
        int roleID = WeaponController.Instance.GetRoleId();
        SaveDataManager.EquipData equip_data = BaseSingleton<SaveDataManager>.Instance.GetEquipData((roleID * 10 + main.SelectWpID()).ToString());
        equip_data.ID = equipId;
        equip_data.isUsed = 1;
        // SaveCurrentEquipId saves this id as worn and then marks the previously worn id as 0.
        WeaponController.Instance.SaveCurrentEquipId(equip_data.ID);
        go.SetActive(false);
        hasEquip.SetActive(true);
        // The switcher is passed currentID - 1000, e.g. 3 for role 1003.
        BaseSingleton<MainTownController>.Instance.switchActor.SwitchActor(BaseSingleton<MainTownController>.Instance.switchActor.currentID - 1000);
    }

    private void UpdateDataByLvlUp()
    {
        SaveDataManager.EquipData equip_data = BaseSingleton<SaveDataManager>.Instance.GetEquipData((WeaponController.Instance.GetRoleId() * 10 + main.SelectWpID()).ToString());
        int equipId = WeaponController.Instance.GetEquipLvlId(main.SelectWpID());
        // The config is read before the increment, so def describes the level being left and level
        // below is the new one.
        gamedef.EquipLevelDefine def = EquipLevelConfigHelper.Instance.Get(equipId.ToString());
        gamedef.ShopDefine define = ShopConfigHelper.Instance.Get(13001u);

        // Level ids are consecutive, so adding 1 moves one level up, e.g. 3001331 becomes 3001332.
        equipId += 1;
        equip_data.ID = equipId;
        BaseSingleton<SaveDataManager>.Instance.SaveEquipData(equip_data);
        int level = def.Level + 1;
        upOneLvl_.text = def.CostValue.ToString();
        upMax_.text = ShopController.GetItemPrice(define).ToString();
        main.ShowMainPro(main.SelectWpID());
        effectUp.Play();
        // Example: def.Level 4 and MaxLvl 5 give level 5, so the upgrade buttons' parent is hidden
        // and the max marker shown.
        if (WeaponController.Instance.IsEquipMaxLvl(main.SelectWpID(), level))//判断是否到达等级上限
        {
            upOneLvl.transform.parent.gameObject.SetActive(false);
            max.SetActive(true);
        }
    }

    void UpOne(GameObject go)
    {
        int equipId = WeaponController.Instance.GetEquipLvlId(main.SelectWpID());
        gamedef.EquipLevelDefine def = EquipLevelConfigHelper.Instance.Get(equipId.ToString());
        int consumeType = def.Cost;

        // The config's Cost field gives the currency type and CostValue the amount; the failure
        // callback does nothing.
        ShopController.CheckBuy(null, def.CostValue, (ConsumeType)consumeType, () =>
        {
            BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.wuqi_up);
            UpdateDataByLvlUp();
        }, false, () =>
        {
        });
    }

    void UpMax(GameObject go)
    {
        // Upgrading to max is priced as shop item 13001 rather than by the level config.
        gamedef.ShopDefine define= ShopConfigHelper.Instance.Get(13001u);
        ShopController.CheckBuy(define,ShopController.GetItemPrice(define),
            (ConsumeType)define.ConsumeType,()=>
        {
                BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.wuqi_up);
                UpMaxByDiamond();
        },true,()=>
        {
        });
    }

    private void UpMaxByDiamond()
    {
        SaveDataManager.EquipData equip_data = BaseSingleton<SaveDataManager>.Instance.GetEquipData((WeaponController.Instance.GetRoleId() * 10 + main.SelectWpID()).ToString());
        int equipId = WeaponController.Instance.GetEquipLvlId(main.SelectWpID());
        gamedef.EquipLevelDefine define = EquipLevelConfigHelper.Instance.Get(equipId.ToString());

        int level = define.Level;
        // Subtracting the current level gives the slot's base id, then MaxLvl is added: id 3001333
        // at level 3 with MaxLvl 10 becomes 3001340.
        equipId = equipId - level + WeaponController.Instance.GetEquipMaxLvl(main.SelectWpID());
        equip_data.ID = equipId;
        BaseSingleton<SaveDataManager>.Instance.SaveEquipData(equip_data);
        main.ShowMainPro(main.SelectWpID());
        effectUp.Play();
        upMax.transform.parent.gameObject.SetActive(false);
        max.SetActive(true);
    }
}
