/*
 * Owns the one live skill instance. ChangeSkill destroys the previous instance, loads
 * "Skills/<name>" from Resources, parents it here and sets itself as owner. StartSkill and
 * StopSkill forward to that instance and keep SkillEnabled in step, so ChangeSkill must run first.
 * AddStatus applies the status named by the current config through CharacterStatusManager with
 * per-status setup, and keeps it so RemoveStatus can take it off.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillController :  BaseSingleton<SkillController>
{
	[System.Serializable]
	public class SkillConfig
	{
		public string name;
		public string statusName;
	}

	public SkillConfig[] configs;
	public GameObject skillOverEffect;
	public bool enableDebug;
	
	private Dictionary<string, SkillConfig> skillDictionary;
	private BaseSkill baseSkill;
	private bool skillEnabled;
	private string statusName;
	private BaseCharacterStatus skillStatus;
	
	public bool SkillEnabled
	{
		get { return skillEnabled; }
	}
	
	private void Awake() 
	{
		base.Awake();
		
		skillDictionary = new Dictionary<string, SkillConfig>();
		foreach (SkillConfig config in configs)
		{
			// Dictionary.Add throws on a duplicate config name, so names must be unique.
			skillDictionary.Add(config.name, config);
		}
	}
	
	public string FindSkillName(string skillName, int step)
	{
		int index = System.Array.FindIndex(configs, x => x.name == skillName);
		if (index == -1)
		{
			GameDebug.LogError("Invalid skill name " + skillName);
			return null;
		}
		
		// 加人当前位置
		index += step;
		// 保证Index合法
		int count = configs.Length;
		// Wraps both ways: with 4 configs, index 3 and step 2 give 5 % 4 = 1, and index 0 and step
		// -1 give (-1 % 4 + 4) % 4 = 3.
		index = (index % count + count) % count;
		
		// 返回Skill名字
		return configs[index].name;
	}
	
	public void ChangeSkill(string skillName)
	{
		if (baseSkill != null)
		{
			Destroy(baseSkill.gameObject);
		}

		SkillConfig skillConfig = null;
		
		if (skillDictionary.ContainsKey(skillName))
		{			
			skillConfig = skillDictionary[skillName];
		}
		else 
		{
			GameDebug.LogWarning("Invalid skill name: " + skillName);
			// An unknown name falls back to the first config.
			skillConfig = configs[0];
		}
		
		string resName = string.Format("Skills/{0}", skillConfig.name);
		GameObject skillObject = Resources.Load<GameObject>(resName);

		// The status name follows the newly chosen skill and is used by the next AddStatus.
		statusName = skillConfig.statusName;
		
		GameObject go = Instantiate(skillObject) as GameObject;
		// Adding keeps the prefab's own offset relative to this object.
		go.transform.position += transform.position;
		go.transform.parent = transform;
		baseSkill = go.GetComponent<BaseSkill>();
		baseSkill.owner = this;

		if (enableDebug)
		{
			GameDebug.Log("ChangeSkill: " + skillConfig.name);
		}
	}
	
	public void StartSkill()
	{
		skillEnabled = true;
		baseSkill.StartSkill();
		if (enableDebug)
		{
			GameDebug.Log("StartSkill");
		}
				
		if (AudioManager.GetInstance())
		{
			AudioManager.GetInstance().PlayAudio("SkillHold", null);
		}
	}
	
	public void StopSkill()
	{
		skillEnabled = false;
		baseSkill.StopSkill();
		if (enableDebug)
		{
			GameDebug.Log("StopSkill");
		}
	}	
	
	public void AddStatus()
	{
		if (statusName == null 
			|| statusName == string.Empty 
			|| CharacterStatusManager.GetInstance() == null
		    )
		{
			return ;
		}
		
		//使用吸血技能后增加吸血
		System.Action<BaseCharacterStatus> initialization_action = null;
		if (statusName == "HemophagiaStatus")
		{
			initialization_action = (status) => 
			{ 
				// Hemophagia and MagicResume use a fixed 10 s, while Fury takes its duration from
				// player data.
				status.statusDuration.value = 10.0f;
                status.externalDataInit = false;
                status.isDeadRemove = true;
				HemophagiaStatus hemophagiaStatus = status as HemophagiaStatus;
				
				if (hemophagiaStatus != null && DataManager.GetInstance())
				{
					DataManager.PlayerInfo playerInfo = DataManager.GetInstance().playerInfo;
					hemophagiaStatus.hemophagiaScale = playerInfo.GetSkillEffectValue(SkillEffectType.HealScale);
				}
			};
		}
		else if (statusName == "MagicResumeStatus")
		{
			initialization_action = (status) => 
			{ 
				status.statusDuration.value = 10.0f;
                status.externalDataInit = false;
                status.isDeadRemove = true;
				MagicResumeStatus magicResumeStatus = status as MagicResumeStatus;
				
				if (magicResumeStatus != null && DataManager.GetInstance())
				{
					DataManager.PlayerInfo playerInfo = DataManager.GetInstance().playerInfo;
					magicResumeStatus.magicResumeScale = playerInfo.GetSkillEffectValue(SkillEffectType.InvisibleTime);
				}
			};
		}
		else if (statusName == "FuryStatus")
		{
			initialization_action = (status) => 
			{ 
			    status.externalDataInit = false;
                status.isDeadRemove = true;
				FuryStatus furyStatus = status as FuryStatus;
				
				if (furyStatus != null && DataManager.GetInstance())
				{
					DataManager.PlayerInfo playerInfo = DataManager.GetInstance().playerInfo;
					furyStatus.statusDuration.value = playerInfo.GetSkillEffectUnit(SkillEffectType.SSKillFury).duration;
					furyStatus.attackScale = playerInfo.GetSkillEffectValue(SkillEffectType.SSKillFury);
				}
			};
		}

        CharacterStatusManager manager = CharacterStatusManager.GetInstance();
        // 添加状态，并初始化状态
        BaseCharacterStatus addedStatus = manager.AddStatusEffectToTarget(statusName, initialization_action, true);

		// For GoldDropStatus, a release effect is shown and its auto-release duration is set to
		// the status duration.
		if (skillOverEffect && statusName == "GoldDropStatus")
		{
			GameObject releaseEffect = Instantiate(skillOverEffect) as GameObject;
			releaseEffect.transform.localPosition = Vector3.zero;
			releaseEffect.transform.localRotation = Quaternion.identity;
			releaseEffect.transform.localScale = Vector3.one;
				
			// 自动消除
			HintAutoRelease release = releaseEffect.GetComponentInChildren<HintAutoRelease>();
			release.duration = addedStatus.statusDuration.value;
		}
		
		// 技能
		skillStatus = addedStatus;
	}
	
	public void RemoveStatus()
	{
		if (skillStatus == null)
		{
			return ;
		}
		
		CharacterStatusManager manager = CharacterStatusManager.GetInstance();
		// skillStatus is not cleared here, so a second call removes the same status again.
		manager.statusController.RemoveStatusEffect(skillStatus);
	}
}
