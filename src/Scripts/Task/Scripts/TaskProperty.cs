/*
 * Shows the summary for the weapon given by wpId: WeaponController supplies the level ID and the
 * equipment ID, then the level config provides the stats and the equipment config the maximum
 * level.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainWeaponProperty : MonoBehaviour
{
    private Text fight;
    private Text lvl;
    private Text atk;
    private Text def;
    private Text doub;
    private Text goldAdd;
    private Text goalAdd;


    private void Awake()
    {
        fight = UITools.RecursiveSearch(transform, "Text_Fighting").GetComponent<Text>();
        lvl = UITools.RecursiveSearch(transform, "Text_Level").GetComponent<Text>();
        atk = UITools.RecursiveSearch(transform, "Text_AttackForce").GetComponent<Text>();
        def = UITools.RecursiveSearch(transform, "Text_Defense").GetComponent<Text>();
        doub = UITools.RecursiveSearch(transform, "Text_Double").GetComponent<Text>();
        goldAdd = UITools.RecursiveSearch(transform, "Text_GoldAdd").GetComponent<Text>();
        goalAdd = UITools.RecursiveSearch(transform, "Text_GoalAdd").GetComponent<Text>();
    }

    public void UpdateMainPro(int wpId)
    {
        int lvlId = BaseSingleton<WeaponController>.Instance.GetEquipLvlId(wpId);
        gamedef.EquipDefine equip = EquipConfigHelper.Instance.Get((uint)BaseSingleton<WeaponController>.Instance.GetEquipId(wpId));
        gamedef.EquipLevelDefine equipLevel = EquipLevelConfigHelper.Instance.Get(lvlId.ToString());

        // Fighting power is Hp / 5 + Atk × 10 + Def × 5, e.g. Hp 500, Atk 20 and Def 10 give 100 +
        // 200 + 50 = 350.
        fight.text = (equipLevel.Hp / 5f + equipLevel.Atk * 10f + equipLevel.Def * 5f).ToString();
        // Shown as current level over maximum, e.g. "3/10".
        lvl.text = equipLevel.Level + "/" + equip.MaxLvl;
        atk.text = equipLevel.Atk.ToString();
        def.text = equipLevel.Def.ToString();
        doub.text = (equipLevel.Cri * 100).ToString() + "%";
        // Both bonus labels always read "0%".
        goldAdd.text = 0 + "%";
        goalAdd.text = 0 + "%";
    }
}
