/*
 * Shows an equipment grade on a label: blank for Default, otherwise the localized text keyed by
 * the grade's enum name.
 */
using UnityEngine;

/// <summary>
/// 装备品阶显示：品阶颜色的名字
/// </summary>
public class EquipmentGradeInfo : MonoBehaviour
{
	public UILabel gradeLabel;

	public void Set(BaseEquipmentItem.GradeColor gradeColor)
	{
		if (gradeColor == BaseEquipmentItem.GradeColor.Default)
		{
			gradeLabel.text = string.Empty;
			return;
		}
		gradeLabel.text = Localization.Get(gradeColor.ToString());
	}
}
