/*
 * Shows the selected weapon: Awake registers the singleton and finds its texts, grid, showcase and
 * effect by child name, and Start makes grid child i select weapon i+1, then selects weapon 1.
 * Selecting a weapon stores its number and reads its equipment level row through WeaponController.
 * It then fills attack, defense and level, shows only that weapon's showcase child and refreshes
 * the next-level panel. The level-up panel appears only when the save holds WepId role id * 10 +
 * number, e.g. role 3 weapon 2 gives "32".
 */
using UnityEngine;
using UnityEngine.UI;
using gamedef;

/// <summary>
/// 武器界面主信息：选中的武器、当前属性、武器展示与特效
/// </summary>
public class WeaponMainInfor : BaseSingleton<WeaponMainInfor> {

    private Text atk;
    private Text def;
    private Text level;
    private Transform weaponGrid;
    private Transform weaponShow;
    private ParticleSystem weaponEffect;
    private NextWeaponProperty nextProperty;
    private WeaponLevelUp levelUp;
    private int selectWpId;

    void Awake()
    {
        // This Awake replaces the base one, so this call is what sets Instance.
        base.Awake();
        atk = UITools.RecursiveSearch(transform, "Text_AttackForce").GetComponent<Text>();
        def = UITools.RecursiveSearch(transform, "Text_Defense").GetComponent<Text>();
        level = UITools.RecursiveSearch(transform, "Text_Level").GetComponent<Text>();
        weaponGrid = UITools.RecursiveSearch(transform, "Grid_Weapon");
        weaponShow = UITools.RecursiveSearch(transform, "WeaponShow");
        weaponEffect = UITools.RecursiveSearch(transform, "weapon_effect").GetComponent<ParticleSystem>();
        nextProperty = GetComponentInChildren<NextWeaponProperty>(true);
        levelUp = GetComponentInChildren<WeaponLevelUp>(true);
    }

    void Start()
    {
        for (int i = 0; i < weaponGrid.childCount; i++)
        {
            // Copied per iteration so each click handler keeps its own number rather than the
            // loop's final one.
            int wpId = i + 1;
            UIEventListenerForUGUI.Get(weaponGrid.GetChild(i).gameObject).onClick = go => ShowMainPro(wpId);
        }
        ShowMainPro(1);
    }

    /// <summary>
    /// 当前选中的武器序号(从1开始)
    /// </summary>
    public int SelectWpID()
    {
        return selectWpId;
    }

    /// <summary>
    /// 显示武器当前等级的属性
    /// </summary>
    public void ShowMainPro(int wpId)
    {
        selectWpId = wpId;
        int lvlId = WeaponController.Instance.GetEquipLvlId(wpId);
        EquipLevelDefine equipLevelCfg = EquipLevelConfigHelper.Instance.Get(lvlId.ToString());
        if (equipLevelCfg == null)
        {
            // Without a table row nothing else updates, though selectWpId already holds the new
            // number.
            return;
        }
        atk.text = equipLevelCfg.Atk.ToString();
        def.text = equipLevelCfg.Def.ToString();
        level.text = equipLevelCfg.Level.ToString();
        for (int i = 0; i < weaponShow.childCount; i++)
        {
            weaponShow.GetChild(i).gameObject.SetActive(i == wpId - 1);
        }
        if (nextProperty != null)
        {
            nextProperty.UpdateNextPro(wpId);
        }
        //未拥有的武器不能升级和装备
        levelUp.gameObject.SetActive(BaseSingleton<SaveDataManager>.Instance.GetEquipData((WeaponController.Instance.GetRoleId() * 10 + wpId).ToString()) != null);
    }

    /// <summary>
    /// 隐藏展示中的武器
    /// </summary>
    public void CloseCurrentWeapon()
    {
        for (int i = 0; i < weaponShow.childCount; i++)
        {
            weaponShow.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void CloseWeaponEffect()
    {
        weaponEffect.Stop();
        weaponEffect.gameObject.SetActive(false);
    }
}
