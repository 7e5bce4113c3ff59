/*
 * Computes battle values from inspector base values and a GameSetting that Refresh rebuilds.
 * Refresh starts from a fresh GameSetting, copies the local player's attack, HP and crit, then
 * lets each registered modifier change it in the order the modifiers were added. Adding or
 * removing a modifier runs Refresh again, so every modifier is reapplied from scratch. Attack
 * properties multiply each inspector ratio by WeaponAttack, and the Get/Set parameter methods
 * reach GameSetting fields by name through reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 战斗数值: Inspector 中的基础值, 经装备, 坐骑, 宠物, 技能 (IGameSettingModifier) 修正后的 GameSetting
/// </summary>
public class GameConfig : MonoBehaviour
{
    // 各种攻击相对武器攻击力的倍率
    public float comboAttackA = 1f;
    public float comboAttackC = 1.2f;
    public float comboAttackD = 1.5f;
    public float comboAttackE = 2f;
    public float dashAttack = 1f;
    public float normalBoostAttack = 1f;
    public float powerBoostAttack = 2f;
    public float shootAttack = 1f;
    public float skillDamage = 3f;
    public float normalCounterAAttack = 1f;
    public float normalCounterBAttack = 1.2f;
    public float normalCounterCAttack = 1.5f;
    public float perfectCounterAAttack = 2f;
    public float perfectCounterBAttack = 2.5f;
    public float perfectCounterCAttack = 3f;

    public float boostEnergyConsume = 10f;
    public float shootEnergyConsume = 20f;
    public float skillEnergyConsume = 50f;
    public float initialEnergy = 0f;
    public float energyRestoreSpeed = 1f;
    // 0~1, 在武器攻击速度范围中插值
    public float attackSpeed = 0.5f;
    // 能量上限达到的等级
    public float[] energyLevels = { 100f, 150f, 200f };

    /// <summary>
    /// This object is replaced, not edited, on every Refresh. A reference held elsewhere keeps the
    /// old values, and SetFloatParameter changes are lost at the next Refresh.
    /// </summary>
    internal GameSetting gameSetting = new GameSetting();

    private List<IGameSettingModifier> modifiers = new List<IGameSettingModifier>();

    private static GameConfig instance;

    public static GameConfig GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(GameConfig)) as GameConfig;
        }
        return instance;
    }

    /// <summary>
    /// Role and weapon attack are summed, then scaled: (40 + 60) × 1.5 = 150, so ComboAttackD at
    /// ratio 1.5 gives 225.
    /// </summary>
    public float WeaponAttack { get { return (gameSetting.roleAttack + gameSetting.weaponAttack) * gameSetting.attackScale; } }
    public float ComboAttackA { get { return comboAttackA * WeaponAttack; } }
    public float ComboAttackC { get { return comboAttackC * WeaponAttack; } }
    public float ComboAttackD { get { return comboAttackD * WeaponAttack; } }
    public float ComboAttackE { get { return comboAttackE * WeaponAttack; } }
    public float DashAttack { get { return dashAttack * WeaponAttack; } }
    public float NormalBoostAttack { get { return normalBoostAttack * WeaponAttack; } }
    public float PowerBoostAttack { get { return powerBoostAttack * WeaponAttack; } }
    public float ShootAttack { get { return shootAttack * WeaponAttack; } }
    public float SkillDamage { get { return skillDamage * WeaponAttack; } }
    public float NormalCounterAAttack { get { return normalCounterAAttack * WeaponAttack; } }
    public float NormalCounterBAttack { get { return normalCounterBAttack * WeaponAttack; } }
    public float NormalCounterCAttack { get { return normalCounterCAttack * WeaponAttack; } }
    public float PerfectCounterAAttack { get { return perfectCounterAAttack * WeaponAttack; } }
    public float PerfectCounterBAttack { get { return perfectCounterBAttack * WeaponAttack; } }
    public float PerfectCounterCAttack { get { return perfectCounterCAttack * WeaponAttack; } }
    public float Armor { get { return gameSetting.armor; } }

    /// <summary>
    /// hp is scaled by hpScale, e.g. 1000 × 1.2 = 1200.
    /// </summary>
    public float HP { get { return gameSetting.hp * gameSetting.hpScale; } }
    public float Energy { get { return gameSetting.energy; } }
    public float InitialEnergy { get { return initialEnergy; } }
    public float EnergyRestoreSpeed { get { return energyRestoreSpeed * gameSetting.energyRestoreSpeedScale; } }
    public float AttackSpeed { get { return attackSpeed; } }
    public float BoostEnergyConsume { get { return boostEnergyConsume; } }
    public float ShootEnergyConsume { get { return shootEnergyConsume; } }
    public float SkillEnergyConsume { get { return skillEnergyConsume; } }
    public float ScoreScale { get { return gameSetting.scoreScale; } }
    public string PetName { get { return gameSetting.petName; } }

    public int EnergyLevel
    {
        get
        {
            int level = 0;
            // Returns the highest index whose threshold the energy reaches, checking from index 1.
            // With thresholds 100, 150 and 200, energy of 160 gives level 1, 200 or more gives 2,
            // and anything under 150 gives 0.
            while (level < energyLevels.Length - 1 && Energy >= energyLevels[level + 1])
            {
                level++;
            }
            return level;
        }
    }

    public GameSetting.SceneSetting GetSceneSetting(LevelController.SceneType sceneType)
    {
        // Any scene type other than Boss uses the forest setting.
        return sceneType == LevelController.SceneType.Boss ? gameSetting.sceneBoss : gameSetting.sceneForest;
    }

    public void AddModifier(IGameSettingModifier modifier)
    {
        // A modifier already in the list is not added twice, though Refresh still runs.
        if (!modifiers.Contains(modifier))
        {
            modifiers.Add(modifier);
        }
        Refresh();
    }

    public void RemoveModifier(IGameSettingModifier modifier)
    {
        modifiers.Remove(modifier);
        Refresh();
    }

    void Awake()
    {
        Refresh();
    }

    // 从默认值和本地模式的角色数值 (MainTownController.SetData) 开始依次应用所有修正
    public void Refresh()
    {
        gameSetting = new GameSetting();
        // LocalMode.Instance and its playerInfo must exist whenever Awake or a modifier change
        // calls this.
        LocalMode.PlayerInfo info = LocalMode.Instance.playerInfo;
        gameSetting.roleAttack = info.ATK;
        gameSetting.hp = info.HP;
        gameSetting.criticalAttackProbability = info.Crit;
        foreach (IGameSettingModifier modifier in modifiers)
        {
            modifier.Modify(gameSetting);
        }
    }

    public float GetFloatParameter(GameSettingItem item)
    {
        // Convert lets int fields be read as float. An item with no matching field makes Field
        // return null, and the GetValue call on it then throws.
        return System.Convert.ToSingle(Field(item).GetValue(gameSetting));
    }

    public int GetIntParameter(GameSettingItem item)
    {
        return System.Convert.ToInt32(Field(item).GetValue(gameSetting));
    }

    public void SetFloatParameter(GameSettingItem item, float value)
    {
        FieldInfo field = Field(item);
        // ChangeType converts the float to the field's own type, so an int field gets Convert's
        // rounded value, e.g. 2.5 becomes 2.
        field.SetValue(gameSetting, System.Convert.ChangeType(value, field.FieldType));
    }

    public bool TestProbability(GameSettingItem item)
    {
        // The field's value is passed to GameHelper.TestProbability as the probability.
        return GameHelper.TestProbability(GetFloatParameter(item));
    }

    // GameSettingItem 与 GameSetting 的字段同名 (首字母小写)
    private static FieldInfo Field(GameSettingItem item)
    {
        // IgnoreCase lets an item name that differs from the field name only in letter case still
        // find the field.
        return typeof(GameSetting).GetField(item.ToString(), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
    }
}
