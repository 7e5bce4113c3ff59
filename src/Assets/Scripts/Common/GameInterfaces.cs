/*
 * Declares contracts implemented elsewhere for customization, counter targets, setting modifiers,
 * network messages, resource lookup, selling, skills, bag requests and upgrades. It also declares
 * the click delegate used by list items. None of these contain behavior; each implementer decides
 * what a call does.
 */
using UnityEngine;
using System.Collections.Generic;

public interface ICharacterCustomization
{
    WeaponCustomization CurrentWeaponCustomization { get; }
    AccessoryCustomization CurrentAccessoryCustomization { get; }
    KnightCustomization CurrentKnightCustomization { get; }
    MountCustomization CurrentMountCustomization { get; }

    void ChangeMount(string name);
    void ChangeKnight(string name);
    void ChangeWeapon(string name);
    void ChangeAccessory(string name);
}

public interface ICounterTarget
{
    bool IsCounterTarget { get; }
    bool ShowCounterHint { get; }
    bool SupportCounterCombo { get; }
}

/// <summary>
/// GameSetting is a class, so Modify receives a reference and changes the caller's instance in
/// place.
/// </summary>
public interface IGameSettingModifier
{
    void Modify(GameSetting setting);
}

public interface IMenuAnimatorGetter
{
    Animator GetAnimator();
}

public interface IMessageReceiver
{
    void OnMessage(PKGMETA.SCPkg pkg);
}

/// <summary>
/// ContainsKey lets callers test a key first, because what the indexer does with a missing key is
/// up to each implementer.
/// </summary>
public interface IResAccessor<T>
{
    T this[int key] { get; }
    bool ContainsKey(int key);
}

public interface IResDataGetter
{
    string GetIconName();
    string GetDescText();
    string GetName();
}

public interface ISellNumBoxCaller
{
    void SelectComplete(int num);
    int GetPrice();
    int GetMaxCount();
}

public interface ISkillable
{
    bool ContainsSkill();
    int GetSkillCount();
    /// <summary>
    /// skillCount is passed with the array, so an implementer may read fewer entries than skillId
    /// holds.
    /// </summary>
    void AppendSkill(uint[] skillId, int skillCount, OvResContainer resContainer);
    OvRes.ResAttrSkillLib[] GetSkill();
}

public interface ISubBagHandler
{
    void SendLevelUpREQ(int seq, List<MaterialMsg> materialList);
    void SendUpGradeREQ(int seq, List<MaterialMsg> materialList);
    void SendSelectREQ(int seq);
    void UpdatePositionInBag();
    void SendExchaneGoldREQ(int seq);
    void SendExchangeExpREQ(int seq);
}

public interface IUpgradable
{
    int GetGrade();
    int GetViewLevel();
    int GetMaxViewLevel();
}

public delegate void ItemClickEventHandler(ListViewItem item);
