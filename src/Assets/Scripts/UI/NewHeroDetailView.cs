/*
 * Fills a hero detail panel when Hero is assigned: icon, name, level, health, attack, armor, star
 * row, skill descriptions and jump entries. The equip button and equipped tip follow the same rule
 * of bag membership and current hero as the equipment panel. The select button selects the last
 * assigned hero by its seq.
 */
using System.Collections.Generic;
using UnityEngine;
using Growth;

public class NewHeroDetailView : MonoBehaviour
{
	public GameObject equipBtn;
    public GameObject equipedTips;
    public UISprite icon;
    public UILabel heroName;
    public List<GameObject> stars;
    public UILabel level;
    public UILabel hp;
    public UILabel attack;
    public UILabel armor;
    public UIGrid skillGrid;
    public List<UILabel> skills;
    public UIGrid jumpGrid;
    public List<JumpDetailView> jumps;

    public Hero hero;

    public Hero Hero
    {
        set
        {
            hero = value;
            if (PlayerBagManager.GetInstance().Contains(value))
            {
                if(value.isCurrent)
                {
                    equipBtn.SetActive(false);
                    equipedTips.SetActive(true);
                }
                else
                {
                    equipBtn.SetActive(true);
                    equipedTips.SetActive(false);
                }
            }
            else
            {
                equipBtn.SetActive(false);
                equipedTips.SetActive(false);
            }
            this.icon.spriteName = value.iconSpriteName;
            this.heroName.text = value.heroName;
            this.level.text = value.CurrentLevel.ToString();
            this.hp.text = value.HP.ToString();
            this.attack.text = value.attack.ToString();
            this.armor.text = value.armor.ToString();

            int i = 0;
            // Lights the first CurrentStar stars and hides the rest. For example, 3 stars with 5
            // objects shows three and hides two, and a star count larger than the list is capped
            // at the list size.
            for(; i < stars.Count && i < value.CurrentStar; i++)
            {
                stars[i].SetActive(true);
            }
            for(; i < stars.Count; i++)
            {
                stars[i].SetActive(false);
            }

            i = 0;
            // Each shown skill line reads name, colon, description; any extra labels are hidden.
            for(; i < skills.Count && i < value.skills.Count; i++)
            {
                skills[i].gameObject.SetActive(true);
                skills[i].text = value.skills[i].name + ":" + value.skills[i].desc;
            }
            for(; i < skills.Count; i++)
            {
                skills[i].gameObject.SetActive(false);
            }
            skillGrid.Reposition();

            i = 0;
            List<ItemJumpInfo> listInfo = ItemJumpHelper.Instance.Init(value.JumpInfo);
            for(; i < jumps.Count && i < listInfo.Count; i++)
            {
                jumps[i].gameObject.SetActive(true);
                jumps[i].ItemJumpInfo = listInfo[i];
            }
            for(; i < jumps.Count; i++)
            {
                jumps[i].gameObject.SetActive(false);
            }
            // Called after the activation changes so the grid closes the gaps left by hidden
            // entries.
            jumpGrid.Reposition();
        }
    }

    public void OnClickSelectBtn()
    {
        // hero comes from the setter or from the public field, and selection passes only its seq.
        PlayerBagManager.GetInstance().SelectHero(hero.seq);
    }


}
