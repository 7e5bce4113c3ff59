/*
 * Button handler that passes the stamina purchase to the menu state manager.
 */
using UnityEngine;

/// <summary>
/// 主菜单的背景与顶栏（体力、金币、钻石）
/// </summary>
public class MainBgAndTop : MonoBehaviour
{
    public void PurchaseStamina()
    {
        MenuStateManager.GetInstance().PurchaseStamina();
    }
}
