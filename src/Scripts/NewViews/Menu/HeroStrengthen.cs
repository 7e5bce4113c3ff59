/*
 * Listens for "HERO_STRENGTHEN_CHANGE" from Awake until OnDestroy. When the event's object is a
 * Hero, shows its icon, its level as current/max (e.g. "5/20") and its HP; any other object is
 * ignored.
 */
using UnityEngine;
using Growth;

/// <summary>
/// 英雄强化面板：显示要强化的英雄
/// </summary>
public class HeroStrengthen : MonoBehaviour
{
    public UISprite icon;
    public UILabel level;
    public UILabel hp;

    void Awake()
    {
        EventManager.RegisterHandler("HERO_STRENGTHEN_CHANGE", OnHeroChange);
    }

    void OnDestroy()
    {
        EventManager.RemoveHandler("HERO_STRENGTHEN_CHANGE", OnHeroChange);
    }

    private void OnHeroChange(object obj)
    {
        Hero hero = obj as Hero;
        if (hero == null)
        {
            return;
        }
        icon.spriteName = hero.iconSpriteName;
        level.text = hero.CurrentLevel + "/" + hero.CurrentMaxLevel;
        hp.text = hero.HP.ToString();
    }
}
