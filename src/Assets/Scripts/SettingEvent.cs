/// <summary>
/// 设置消息事件
/// </summary>
public class SettingEvent
{
    /// <summary>
    /// PlayerSetting's property setters raise these event names and pass the new bool; language
    /// changes raise none of them.
    /// </summary>
    public const string BGM_CHANGE = "BGM_CHANGE";                                      // bgm设置
    public const string SOUND_CHANGE = "SOUND_CHANGE";                                  // sound设置
    public const string STAMINA_SEND_CHANGE = "STAMINA_SEND_CHANGE";                    // stamina设置
    public const string OPANIMATION_CHANGE = "OPANIMATION_CHANGE";                      // 开场动画
    public const string VIRTUALKEY_CHANGE = "VIRTUALKEY_CHANGE";                        // 虚拟按键
}
