/*
 * Fills a hero's stat panel with level, HP, attack and armor text and a progress bar for each
 * stat. Each bar's drawn width is scaled by how this hero's stat at its max level compares with
 * the best value among all heroes generated at that level, star and color, and its fill shows the
 * current value against that max-level value. If the hero is owned and equipped, the stat text
 * also includes the bonus from the current ornament (HP), weapon (attack) and mount (armor), but
 * the bars do not.
 */
using System;
using System.Collections.Generic;
using OvRes;
using UnityEngine;

public class CharactorProprrties : MonoBehaviour
{
    public UILabel level;
    public UILabel fightValue;
    public UILabel attack;
    public UIProgressBar progressAttack;
    public UILabel armor;
    public UIProgressBar progressArmor;
    public UILabel hp;
    public UIProgressBar progressHP;
    public GameObject[] stars;
    /// <summary>
    /// Full widths in pixels of the bar at allMax; SetValue scales both by currentMax / allMax.
    /// </summary>
    private int foregroundWidth = 216;
    private int backgroundWidth = 218;
    public Growth.Hero Hero
    {
        set
        {
            // The Hero setter routes here: only an owned hero that is also current gets the
            // equipment bonuses.
            if (Growth.PlayerBagManager.GetInstance().Contains(value) && value.isCurrent)
                SetInfoByCurrentHero(value);
            else
                SetInfoByHero(value);
        }
    }

    void Awake()
    {
    }

    private void SetInfoByHero(Growth.Hero hero)
    {
        level.text = hero.CurrentLevel + "/" + hero.CurrentMaxLevel;
        hp.text = hero.HP.ToString();
        attack.text = hero.attack.ToString();
        armor.text = hero.armor.ToString();

        List<Growth.Hero> maxHeros = GetMaxHeros(hero);

        SetHPProgress(hero, maxHeros, progressHP);
        SetAttackProgress(hero, maxHeros, progressAttack);
        SetArmorProgress(hero, maxHeros, progressArmor);
    }

    private void SetInfoByCurrentHero(Growth.Hero hero)
    {
        level.text = hero.CurrentLevel + "/" + hero.CurrentMaxLevel;
        hp.text = (hero.HP + Growth.PlayerBagManager.GetInstance().currentOrnament.HP).ToString();
        attack.text = (hero.attack + Growth.PlayerBagManager.GetInstance().currentWeapon.attack).ToString();
        armor.text = (hero.armor + Growth.PlayerBagManager.GetInstance().currentMount.armor).ToString();

        List<Growth.Hero> maxHeros = GetMaxHeros(hero);

        SetHPProgress(hero, maxHeros, progressHP);
        SetAttackProgress(hero, maxHeros, progressAttack);
        SetArmorProgress(hero, maxHeros, progressArmor);
    }

    /// <summary>
    /// Turns on the first min(CurrentStar, stars.Length) objects and turns the rest off.
    /// </summary>
    private void SetStars(Growth.Hero hero)
    {
        int i = 0;
        for (; (i < hero.CurrentStar) && (i < stars.Length); i++)
        {
            stars[i].SetActive(true);
        }

        for (; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }
    }

    /// <summary>
    /// With currentMax 500 and allMax 1000, the foreground becomes 108 px and the background 109
    /// px; a value of 250 then fills half the bar.
    /// </summary>
    public void SetValue(UIProgressBar bar, int value, int currentMax, int allMax)
    {
        bar.foregroundWidget.width = (int)((float)currentMax / allMax * foregroundWidth);
        bar.backgroundWidget.width = (int)((float)currentMax / allMax * backgroundWidth);
        bar.value = (float)value / currentMax;
    }

    /// <summary>
    /// allMax is the highest HP among GetMaxHeros' results, and currentMax is this hero's HP
    /// regenerated at its max level.
    /// </summary>
    public void SetHPProgress(Growth.Hero hero, List<Growth.Hero> maxHeros, UIProgressBar bar)
    {
        int allMax = 0;
        foreach (Growth.Hero item in maxHeros)
        {
            allMax = Mathf.Max(allMax, item.HP);
        }
        int currentMax = Growth.Hero.GetHero(0, hero.ID, hero.CurrentMaxLevel, hero.CurrentStar, (int)hero.CurrentColor).HP;
        SetValue(bar, hero.HP, currentMax, allMax);
    }

    public void SetArmorProgress(Growth.Hero hero, List<Growth.Hero> maxHeros, UIProgressBar bar)
    {
        int allMax = 0;
        foreach (Growth.Hero item in maxHeros)
        {
            allMax = Mathf.Max(allMax, item.armor);
        }
        int currentMax = Growth.Hero.GetHero(0, hero.ID, hero.CurrentMaxLevel, hero.CurrentStar, (int)hero.CurrentColor).armor;
        SetValue(bar, hero.armor, currentMax, allMax);
    }

    public void SetAttackProgress(Growth.Hero hero, List<Growth.Hero> maxHeros, UIProgressBar bar)
    {
        int allMax = 0;
        foreach (Growth.Hero item in maxHeros)
        {
            allMax = Mathf.Max(allMax, item.attack);
        }
        int currentMax = Growth.Hero.GetHero(0, hero.ID, hero.CurrentMaxLevel, hero.CurrentStar, (int)hero.CurrentColor).attack;
        SetValue(bar, hero.attack, currentMax, allMax);
    }

    /// <summary>
    /// Builds one Hero per row of the hero table, all at this hero's max level, star count and
    /// color, so that stats can be compared under equal conditions.
    /// </summary>
    public List<Growth.Hero> GetMaxHeros(Growth.Hero hero)
    {
        Dictionary<int, ResHeroNew> heroes = DataManager.GetInstance().resContainer.GetResHeroNewDictionary();
        List<Growth.Hero> list = new List<Growth.Hero>();
        foreach (KeyValuePair<int, ResHeroNew> item in heroes)
        {
            int heroID = item.Value.iHeroID;
            list.Add(Growth.Hero.GetHero(0, heroID, hero.CurrentMaxLevel, hero.CurrentStar, (int)hero.CurrentColor));
        }
        return list;
    }
}
