/*
 * Shows a two-line comparison between the currently equipped item and a given weapon, hero or
 * mount, written as current value -> new value. SetPreview picks the handler by the argument's
 * runtime type; materials clear both lines and any other type leaves them unchanged. The equipment
 * bag is captured in Awake, so previews rely on Awake having run.
 */
using UnityEngine;

public class PreViewNode : MonoBehaviour {

    public UILabel lab_effectPreView1;
    public UILabel lab_effectPreView2;

    private PlayerEquipmentBag equipmentBag;

    public void SetPreview(object item)
    {
        // Checks run in order and the first matching type wins.
        if (item is WeaponItem)
        {
            SetWeaponPreview(item as WeaponItem);
        }

        else if (item is HeroItem)
        {
            SetHeroPreview(item as HeroItem);
        }

        else if (item is MountItem)
        {
            SetMountPreview(item as MountItem);
        }

        else if (item is MaterialItem)
        {
            SetMaterialPreview(item as MaterialItem);
        }
    }

    private void SetMaterialPreview(MaterialItem materialItem)
    {
        lab_effectPreView1.text = string.Empty;
        lab_effectPreView2.text = string.Empty;
    }

    private void SetMountPreview(MountItem mountItem)
    {
        // With nothing of that kind equipped, a warning is logged and the labels keep their
        // previous text; the hero and weapon previews behave the same way.
        if (equipmentBag.MountBag.curMount == null)
        {
            GameDebug.LogWarning("playerGrowth.MountData.curMount == null");
            return ;
        }

        uint curAttack = equipmentBag.MountBag.curMount.attackPoint;
        uint curSpeed = equipmentBag.MountBag.curMount.maxSpeed;

        // For example, a current attack of 120 and a new one of 150 prints as 120 -> 150 after the
        // label prefix.
        lab_effectPreView1.text = "攻击 " + curAttack+ " -> " + mountItem.attackPoint;
        lab_effectPreView2.text = "速度" + curSpeed + " -> " + mountItem.maxSpeed;
    }

    private void SetHeroPreview(HeroItem heroItem)
    {
        if (equipmentBag.HeroBag.curHero == null)
        {
            GameDebug.LogWarning("playerGrowth.HeroData.curHero == null");
            return ;
        }

        uint curHP = equipmentBag.HeroBag.curHero.healthyPoint;
        uint curArmour = equipmentBag.HeroBag.curHero.armor;

        lab_effectPreView1.text = "生命 " + curHP + " -> " + heroItem.healthyPoint;
        lab_effectPreView2.text = "护甲 " + curArmour + " -> " + heroItem.armor;
    }

    private void SetWeaponPreview(WeaponItem weaponItem)
    {
        if (equipmentBag.WeaponBag.curWeapon == null)
        {
            GameDebug.LogWarning("playerGrowth.WeaponData.curWeapon");
            return;
        }

        int curArrack = equipmentBag.WeaponBag.curWeapon.attackPoint;
        // The current scope is cast to int before printing, while the new item's scope is printed
        // as stored.
        int curAttackScope = (int)equipmentBag.WeaponBag.curWeapon.attackScope;

        lab_effectPreView1.text = "攻击 " + curArrack + " -> " + weaponItem.attackPoint;
        lab_effectPreView2.text = "范围 " + curAttackScope + " -> " + weaponItem.attackScope;
    }

    // Use this for initialization
    void Awake () {
       equipmentBag = PlayerCharacters.Instance.PlayerBag.equipmentBag;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void Start()
    {

    }
}
