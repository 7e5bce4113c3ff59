/*
 * Handles single-use battle props. Start loads six prop prefabs and instantiates each once as a
 * hidden child, keyed by its name. The use methods later move, activate and trigger those same
 * instances. The defense prop raises the player's Def and remembers the old value until
 * GlobalEvent.UsedPropOver reports that this prop has finished, and then restores it.
 * SetCoolingTime sets an effect's duration from item config and adds the player's bonus timers.
 * Alchemy and NormalItem index data directly, so they need Start to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropSystem : BaseSingleton<PropSystem>
{
    /// <summary>
    /// Prop instances keyed by prefab name; using a name that Start did not load throws
    /// KeyNotFoundException.
    /// </summary>
    Dictionary<string, GameObject> data = new Dictionary<string, GameObject>();
    /// <summary>
    /// The Def value saved before the defense boost, written back when that prop ends.
    /// </summary>
    private float tempDef;
    /// <summary>
    /// Prevents stacking: while this is true, further defense uses neither add 60 again nor
    /// overwrite tempDef.
    /// </summary>
    private bool defBoosted;
    void Start()
    {
        InitItem("Alchemy");
        InitItem("Shield");
        InitItem("Magnet");
        InitItem("AttackAddProp");
        InitItem("DefenseAddProp");
        InitItem("Boost");
    }

    void OnEnable()
    {
        GlobalEvent.UsedPropOver += UsedPropOver;
    }

    void OnDisable()
    {
        GlobalEvent.UsedPropOver -= UsedPropOver;
    }

    void InitItem(string itemName)
    {
        GameObject temp = BaseSingleton<ResourcesManager>.Instance.LoadPrefab(("Props/" + itemName));
        GameObject g = Object.Instantiate(temp);
        g.name = itemName;
        g.AddChild(this.transform);
        g.SetActive(false);
        data.Add(g.name, g);
    }
    public void UseHP()
    {
        // HP grows by a fraction taken from item config 209; for example, HP 100 with a configured
        // value of 0.5 becomes 150.
        LocalMode.Instance.playerInfo.HP += LocalMode.Instance.playerInfo.HP * ItemConfigHelper.Instance.Get((uint)209).CoolingTime;
        CountdownController countDown = MainCharacter.GetInstance().CountdownController;
        // The HP figure also serves as the character's countdown, and the max is reset to it so
        // the bar shows full.
        countDown.countdown = LocalMode.Instance.playerInfo.HP;
        countDown.maxTime = countDown.countdown;
        //刷新 血量表现
        BaseSingleton<GameStartContoller>.Instance.infoGUI.countDown.hpText.text = string.Format("{0}/{1}", LocalMode.Instance.playerInfo.HP, LocalMode.Instance.playerInfo.HP);
    }
    public void UseSkill()
    {
        BoostController boost = MainCharacter.GetInstance().BoostController;
        boost.ChangeEnergy(boost.maxEnergy);
    }

    //使用道具合成金币
    public void Alchemy()
    {
        Transform t = data["Alchemy"].transform;
        // The reused Alchemy instance is placed 3 units above the knight's mount each time, before
        // it spawns.
        t.position = BaseSingleton<CustomizationController>.Instance.knightMount.position + Vector3.up * 3f;
        t.gameObject.SetActive(true);
        t.GetComponent<SpawnerItem>().Func();
    }
    //使用几个道具：护盾 增益 磁铁 暴击 防御该方法
    public void NormalItem(string itemName)
    {
        Transform t = data[itemName].transform;
        // Example: Def 40 becomes 100; a second use before the prop ends leaves Def at 100 and
        // tempDef at 40.
        if (itemName == "DefenseAddProp" && !defBoosted)
        {
            tempDef = LocalMode.Instance.playerInfo.Def;
            LocalMode.Instance.playerInfo.Def += 60;
            defBoosted = true;
        }

        int actor = (int)LocalMode.Instance.playerInfo.Actor;
        var sex = ActorConfigHelper.Instance.Get((uint)actor).Sex;
        // Only the attack and shield props play a voice clip here. The sex string must equal "man"
        // exactly; any other value picks the female clip.
        switch (itemName)
        {
            case "AttackAddProp":
                if (sex == "man")
                {
                    BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.man_addGj);
                }
                else
                {
                    BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.G_addGj);
                }
                break;
            case "Shield":
                if (sex == "man")
                {
                    BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.man_hudun);
                }
                else
                {
                    BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.G_hudun);
                }
                break;


        }
        // The same instance is reactivated on each use, and then its SpecialItem starts the
        // effect.
        t.gameObject.SetActive(true);
        t.GetComponent<SpecialItem>().Func();
    }

    private void UsedPropOver(string itemName)
    {
        if (itemName == "DefenseAddProp")
        {
            // Restores the Def saved in NormalItem and allows the boost to apply again on the next
            // use.
            LocalMode.Instance.playerInfo.Def = tempDef;
            defBoosted = false;
        }
    }
    //设置道具冷却时间，注意：处理负数的时候 【属性*负数】
    public void SetCoolingTime(string itemName, Transform t)
    {
        PropAbilityStatusEffect StatusItem = t.GetComponent<PropAbilityStatusEffect>();
        MagnetItemEffect MagnetItem = t.GetComponent<MagnetItemEffect>();
        BoostItemEffect BoostItem = t.GetComponent<BoostItemEffect>();
        // Objects that carry none of the three effect components are left unchanged.
        if (StatusItem == null && MagnetItem == null && BoostItem == null)
        {
            return;
        }


        // First sets the base duration from the config entry tied to the item name; the two
        // switches below then add the player's bonuses on top of it.
        switch (itemName)
        {
            case "MagnetItemEffect":
                MagnetItem.duration = ItemConfigHelper.Instance.Get((uint)201).CoolingTime;
                break;
            case "AttackAddProp":
                StatusItem.statusDuration.value = ItemConfigHelper.Instance.Get((uint)204).CoolingTime;
                break;
            case "DefenseAddProp":
                StatusItem.statusDuration.value = ItemConfigHelper.Instance.Get((uint)205).CoolingTime;
                break;

        }

        //增加耐久度
        switch (LocalMode.Instance.playerInfo.AddCoolingTime.ItemID)
        {
            case 201:
                // The null checks are needed because the bonus is chosen by the player's item ID,
                // not by the object passed in.
                if (MagnetItem != null)
                {
                    MagnetItem.duration += LocalMode.Instance.playerInfo.AddCoolingTime.Timer;
                }
                break;
            case 204:
                if (StatusItem != null)
                {
                    StatusItem.statusDuration.value += LocalMode.Instance.playerInfo.AddCoolingTime.Timer;
                }
                break;
            case 205:
                if (StatusItem != null)
                {
                    StatusItem.statusDuration.value += LocalMode.Instance.playerInfo.AddCoolingTime.Timer;
                }
                break;
        }
        //增加初始化耐久度
        switch (LocalMode.Instance.playerInfo.StartUseItem.ItemID)
        {
            case 201:
                if (MagnetItem != null)
                {
                    MagnetItem.duration += LocalMode.Instance.playerInfo.StartUseItem.Timer;
                }
                break;
            case 204:
                if (StatusItem != null)
                {
                    StatusItem.statusDuration.value += LocalMode.Instance.playerInfo.StartUseItem.Timer;
                }
                break;
            // This bonus stacks with the first one: a base of 10 from entry 205, plus an
            // AddCoolingTime Timer of 3 and a StartUseItem Timer of 2, gives a defense duration of
            // 15.
            case 205:
                if (StatusItem != null)
                {
                    StatusItem.statusDuration.value += LocalMode.Instance.playerInfo.StartUseItem.Timer;
                }
                break;
        }
    }
    void Update()
    {
        // Pressing X applies the defense prop through the same path as a normal use.
        if (Input.GetKeyDown(KeyCode.X))
        {
            NormalItem("DefenseAddProp");
        }

    }

}
