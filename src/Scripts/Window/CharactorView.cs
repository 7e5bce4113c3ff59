/*
 * Shows a hero's details and picks one of two layouts: an owned, current hero gets the contained
 * node with property and strengthen tabs plus the fight node, while any other hero gets the
 * simpler property node. While enabled, it also keeps three icons matching the equipped weapon,
 * mount and ornament, updating them on EQUIPMENT_BAG_UPDATE, and opens their detail view on
 * request.
 */
using System;
using Growth;
using UnityEngine;

public class CharactorView : MonoBehaviour
{
    [Serializable]
    public class ContainedNode
    {
        public GameObject node;

        public NewCharactorProperty propertyView;
        public StrengthenTabView strengthenView;

        public UIToggle propertyToggle;

        /// <summary>
        /// Passes the same hero to both the property tab and the strengthen tab.
        /// </summary>
        public Hero Hero
        {
            set
            {
                propertyView.Hero = value;
                strengthenView.Hero = value;
            }
        }
    }

    [Serializable]
    public class UnContainedNode
    {
        public GameObject node;
        public NewCharactorProperty property;

        public Hero Hero
        {
            set
            {
                property.Hero = value;
            }
        }
    }

    public ContainedNode containedNode;
    public UnContainedNode notContainedNode;
    public GameObject fightNode;

    public UISprite weapon;
    public UISprite mount;
    public UISprite ornament;

    private Hero hero;

    /// <summary>
    /// Throws ArgumentNullException for null; otherwise it stores the hero and switches the layout
    /// right away.
    /// </summary>
    public Hero Hero
    {
        set
        {
            if (value == null)
                throw new ArgumentNullException();

            hero = value;

            SetValue(hero);
        }
    }

    private void SetValue(Hero hero)
    {
        if (PlayerBagManager.GetInstance().heroContainer.ContainsHero(hero) && hero.isCurrent)
        {
            fightNode.SetActive(true);

            // The property tab is selected only when the node goes from hidden to shown, so a tab
            // the player picked stays selected on later updates.
            if (!containedNode.node.activeInHierarchy)
            {
                containedNode.node.SetActive(true);
                containedNode.propertyToggle.value = true;
            }

            notContainedNode.node.SetActive(false);
            containedNode.Hero = hero;
        }
        else
        {
            fightNode.SetActive(false);
            containedNode.node.SetActive(false);
            notContainedNode.node.SetActive(true);
            notContainedNode.Hero = hero;
        }
    }

    public void ShowCurrentWeapon()
    {
        NewDetailView.ShowEquipmentDetail(Growth.PlayerBagManager.GetInstance().currentWeapon);
    }

    public void ShowCurrentMount()
    {
        NewDetailView.ShowEquipmentDetail(Growth.PlayerBagManager.GetInstance().currentMount);
    }

    public void ShowCurrentOrnament()
    {
        NewDetailView.ShowEquipmentDetail(Growth.PlayerBagManager.GetInstance().currentOrnament);
    }

    void OnEnable()
    {
        EventManager.RegisterHandler("EQUIPMENT_BAG_UPDATE", UpdateIcon);

        // Refreshes once on enable, because bag updates raised while the view was disabled were
        // not received.
        UpdateIcon();

        if (containedNode.node.activeInHierarchy)
            containedNode.propertyToggle.value = true;
    }

    void OnDisable()
    {
        EventManager.RemoveHandler("EQUIPMENT_BAG_UPDATE", UpdateIcon);
    }

    void UpdateIcon()
    {
        weapon.spriteName = PlayerBagManager.GetInstance().currentWeapon.iconSpriteName;
        mount.spriteName = PlayerBagManager.GetInstance().currentMount.iconSpriteName;
        ornament.spriteName = PlayerBagManager.GetInstance().currentOrnament.iconSpriteName;
    }
}
