using UnityEngine;
using UnityEngine.UI;
using gamedef;

namespace UIRole
{
    /// <summary>
    /// 角色升级按钮：显示升一级与升满级的花费
    /// </summary>
    public class ClickLvlUp : MonoBehaviour
    {
        Text upOneCost;
        Text upMaxCost;

        void Awake()
        {
            upOneCost = UITools.RecursiveSearch(transform, "Text_UpOneLvl").GetComponent<Text>();
            upMaxCost = UITools.RecursiveSearch(transform, "Text_UpMax").GetComponent<Text>();
        }

        void Start()
        {
            UpdateProperty();
        }

        /// <summary>
        /// 按当前角色等级更新花费
        /// </summary>
        public void UpdateProperty()
        {
            int roleId = RoleLvlManager.Instance.GetRoleId();
            RoleLevelDefine levelDefine = RoleLevelConfigHelper.Instance.Get(RoleLvlManager.Instance.GetRoleLvlID(roleId).ToString());
            upOneCost.text = levelDefine.CostValue.ToString();
            upMaxCost.text = levelDefine.CostMax.ToString();
        }
    }
}
