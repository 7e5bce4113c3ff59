using UnityEngine;

/// <summary>
/// 顶栏的体力显示，带开始关卡时飞出的体力图标
/// </summary>
public class StaminaItemView : MonoBehaviour
{
	public UILabel staminaLabel;
	public StaminaItem flyItem;
}
