/*
 * Copies a SkillObj's icon, name and description into the panel; closing pops it through
 * MenuController.
 */
using UnityEngine;

/// <summary>
/// 技能详情面板
/// </summary>
public class SkillDetailPanel : MonoBehaviour
{
	public const string GAMEOBJ_NAME = "SkillDetailPanel";

	public UISprite icon;
	public UILabel skillName;
	public UILabel desc;

	public void SetSkill(SkillObj skill)
	{
		icon.spriteName = skill.icon;
		skillName.text = skill.name;
		desc.text = skill.desc;
	}

	public void OnClickClose()
	{
		MenuController.GetInstance().PopPanel();
	}
}
