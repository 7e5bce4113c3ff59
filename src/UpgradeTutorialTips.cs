/*
 * Sets four UILabel references to fixed Chinese tutorial text in Awake, so all four must be
 * assigned beforehand.
 */
using UnityEngine;

public class UpgradeTutorialTips : MonoBehaviour
{
    public UILabel backToMain;
    public UILabel clickTargetHandler;
    public UILabel clickSelectMaterial;
    public UILabel clickToEvolution;

	void Awake()
    {
        backToMain.text = "点击返回主菜单";
        clickTargetHandler.text = "点击选择升级对象";
        clickSelectMaterial.text = "升级材料选择区域";
        clickToEvolution.text = "点击进入进阶界面";
    }
}
