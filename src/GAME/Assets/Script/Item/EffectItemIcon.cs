/*
 * Listens for effect added and removed events and maps each message's name and state onto icons
 * and timed hints. The name must equal an icon object's name for an icon to show. Adding shows the
 * icon, the hint or both according to state, while removing hides the icon whatever the state.
 */
using UnityEngine;

/// <summary>
/// 道具效果图标: 道具效果添加时显示对应的图标和提示, 移除时隐藏图标(图标物体名字与效果名字相同)
/// </summary>
public class EffectItemIcon : MonoBehaviour
{
    public enum IconState
    {
        None,
        OnlyHint,
        OnlyIcon,
        BothHintAndIcon,
    }

    public class EffectMsgUnit
    {
        public string name;
        public IconState state;

        public EffectMsgUnit(string name, IconState state)
        {
            this.name = name;
            this.state = state;
        }
    }

    public GameObject[] icons;
    public float hintDuration = 2f;

    void OnEnable()
    {
        EventManager.RegisterHandler("EffectAdded", EffectAdded);
        EventManager.RegisterHandler("EffectRemoved", EffectRemoved);
    }

    void OnDisable()
    {
        EventManager.RemoveHandler("EffectAdded", EffectAdded);
        EventManager.RemoveHandler("EffectRemoved", EffectRemoved);
    }

    void EffectAdded(object obj)
    {
        EffectMsgUnit unit = (EffectMsgUnit)obj;

        // None shows nothing; BothHintAndIcon passes both this test and the next one.
        if (unit.state == IconState.OnlyIcon || unit.state == IconState.BothHintAndIcon)
        {
            EnableIcon(unit.name, true);
        }

        // Without a HintGUI instance the hint is dropped silently, yet the icon still shows.
        if ((unit.state == IconState.OnlyHint || unit.state == IconState.BothHintAndIcon) && HintGUI.GetInstance())
        {
            HintGUI.GetInstance().SetAutoDisableHint(unit.name, true, hintDuration);
        }
    }

    void EffectRemoved(object obj)
    {
        EffectMsgUnit unit = (EffectMsgUnit)obj;
        EnableIcon(unit.name, false);
    }

    void EnableIcon(string name, bool enabled)
    {
        foreach (GameObject icon in icons)
        {
            // Every matching entry is toggled, so duplicate names all switch together.
            if (icon.name == name)
            {
                icon.SetActive(enabled);
            }
        }
    }
}
