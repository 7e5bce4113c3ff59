/*
 * Shows the stats of a weapon's next level: Awake finds the four labels by child name, and
 * UpdateNextPro writes the attack and defense of the config one level id above the weapon's
 * current one, with both bonus labels set to 0%.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NextWeaponProperty : MonoBehaviour {
    Text atk;
    Text def;
    Text goldAdd;
    Text goalAdd;
    private void Awake()
    {
        atk = UITools.RecursiveSearch(transform, "Text_AttackForce").GetComponent<Text>();
        def = UITools.RecursiveSearch(transform, "Text_Defense").GetComponent<Text>();
        goldAdd = UITools.RecursiveSearch(transform, "Text_GoldAdd").GetComponent<Text>();
        goalAdd = UITools.RecursiveSearch(transform, "Text_GoalAdd").GetComponent<Text>() ;
    }

    public void UpdateNextPro(int  wpId)
    {
        int lvlId= WeaponController.Instance.GetEquipLvlId(wpId);
        gamedef.EquipLevelDefine equipLevelCfg = EquipLevelConfigHelper.Instance.Get((lvlId + 1).ToString());
        // No config for the next id leaves every label unchanged.
        if (equipLevelCfg==null ) {
            return;
        }
        atk.text = equipLevelCfg.Atk.ToString();
        def.text = equipLevelCfg.Def.ToString();
        goldAdd.text = 0.ToString()+"%";
        goalAdd.text = 0.ToString()+ "%";
    }
}
