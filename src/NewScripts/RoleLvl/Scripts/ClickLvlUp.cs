/*
 * Shows the cost to raise the current role one level or to the max, read from the config row keyed
 * by its level ID. Each button asks the shop to check the purchase. The callback it passes saves
 * the new level ID, then has the level manager refresh its data and state.
 */
using UnityEngine;
using UnityEngine.UI;
using gamedef;

namespace UIRole
{
    /// <summary>
    /// 角色升级按钮：显示升一级与升满级的花费，花费后升一级或升满级
    /// </summary>
    public class ClickLvlUp : MonoBehaviour
    {
        Text upOneCost;
        Text upMaxCost;

        void Awake()
        {
            // Found in Awake so the labels exist before Start calls UpdateProperty.
            upOneCost = UITools.RecursiveSearch(transform, "Text_UpOneLvl").GetComponent<Text>();
            upMaxCost = UITools.RecursiveSearch(transform, "Text_UpMax").GetComponent<Text>();
        }

        void Start()
        {
            UpdateProperty();
            UIEventListenerForUGUI.Get(UITools.RecursiveSearch(transform, "Button_LevelUp").gameObject).onClick = UpOne;
            UIEventListenerForUGUI.Get(UITools.RecursiveSearch(transform, "Button_LevelUpMax").gameObject).onClick = UpMax;
        }

        void UpOne(GameObject go)
        {
            int roleLvlId = RoleLvlManager.Instance.GetRoleLvlID(RoleLvlManager.Instance.GetRoleId());
            RoleLevelDefine levelDefine = RoleLevelConfigHelper.Instance.Get(roleLvlId.ToString());
            // Saving and refreshing happen only inside the callback given to CheckBuy, not right
            // after the call.
            ShopController.CheckBuy(null, levelDefine.CostValue, (ConsumeType)levelDefine.Cost, () =>
            {
                // The next level is taken as the current ID plus one: ID 12 becomes 13.
                RoleLvlManager.Instance.SaveRoleLvlID(roleLvlId + 1);
                LevelUpDone();
            }, false);
        }

        void UpMax(GameObject go)
        {
            int roleLvlId = RoleLvlManager.Instance.GetRoleLvlID(RoleLvlManager.Instance.GetRoleId());
            RoleLevelDefine levelDefine = RoleLevelConfigHelper.Instance.Get(roleLvlId.ToString());
            ShopController.CheckBuy(null, levelDefine.CostMax, (ConsumeType)levelDefine.CostMaxType, () =>
            {
                // Jumps straight to the max level ID, skipping the intermediate IDs.
                RoleLvlManager.Instance.SaveRoleLvlID(RoleLvlManager.Instance.GetMaxLevelId());
                LevelUpDone();
            }, false);
        }

        void LevelUpDone()
        {
            RoleLvlManager.Instance.UpdateAllData();
            RoleLvlManager.Instance.UpdateLevelState();
        }

        /// <summary>
        /// 按当前角色等级更新花费
        /// </summary>
        public void UpdateProperty()
        {
            int roleId = RoleLvlManager.Instance.GetRoleId();
            RoleLevelDefine levelDefine = RoleLevelConfigHelper.Instance.Get(RoleLvlManager.Instance.GetRoleLvlID(roleId).ToString());
            // Both costs come from the current level's row.
            upOneCost.text = levelDefine.CostValue.ToString();
            upMaxCost.text = levelDefine.CostMax.ToString();
        }
    }
}
