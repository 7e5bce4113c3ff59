/*
 * On an NGUI click, finds the nearest SettingMenu from this object upward and passes this switch
 * to its quality handler. If there is no such menu, nothing happens.
 */
using UnityEngine;

/// <summary>
/// 设置界面的画质开关：点击时交给所在的设置界面
/// </summary>
public class SwitchControl : MonoBehaviour
{
    public UISprite background;
    public UILabel text;

    void OnClick()
    {
        SettingMenu menu = GetComponentInParent<SettingMenu>();
        if (menu != null)
        {
            menu.ClickOnQuality(this);
        }
    }
}
