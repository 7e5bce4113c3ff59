/*
 * Shows the player's stamina in a label, refreshing on enable and on each stamina-update event
 * until disabled.
 */
using UnityEngine;

/// <summary>
/// 顶栏的体力显示，带开始关卡时飞出的体力图标
/// </summary>
public class StaminaItemView : MonoBehaviour
{
	public UILabel staminaLabel;
	public StaminaItem flyItem;

	void OnEnable()
	{
		EventManager.RegisterHandler("MAIN_MENU_STAMINA_UPDATE", UpdateStamina);
		// Refreshing here covers changes made while the view was disabled.
		UpdateStamina();
	}

	void OnDisable()
	{
		EventManager.RemoveHandler("MAIN_MENU_STAMINA_UPDATE", UpdateStamina);
	}

	void UpdateStamina()
	{
		staminaLabel.text = PlayerCharacters.Instance.stamina.StaminaData.ToString();
	}
}
