/*
 * Turns the player's pets' skills, read from the resource table, into score bonuses during play.
 * The current pet's skills live in currentPetSkill and pay scoreIncrease. The other pets' skills
 * live in othersSkill, keyed by pet seq, and pay bagScoreIncrease. These sets are rebuilt when the
 * INIT_PETSKILL or ADD_PETSKILLITEM events fire and when ChangeCurrentPetSkill runs. Init must run
 * before othersSkill is used. Every matching skill rolls its own probability on each scored event.
 */
using System.Collections.Generic;
using UnityEngine;
using OvRes;

public class PetSkillManager
{
	public enum PetSkillType
	{
		None,
		KillScore,
		DodgeScore,
		JewelScore,
		DestroyScore,
		BuffScore,
		GlobalScore,
	}

	public const string INIT_PETSKILL = "INIT_PETSKILL";
	public const string ADD_PETSKILLITEM = "ADD_PETSKILLITEM";


	private const int step = 10;
	/// <summary>
	/// A skill whose subType equals this value matches any subtype of its skill type.
	/// </summary>
	private const int anyFlag = 30;

	private PetSkillManager.CurrentPetSkillUnit currentPetSkill;
	private Dictionary<int, List<PetSkillManager.PetSkillUnit>> othersSkill;

	public Dictionary<int, List<PetSkillManager.PetSkillUnit>> OthersSkill
	{
		get { return othersSkill; }
	}

	public PetSkillManager()
	{
		// The handlers are registered at construction and stay live until Clean.
		EventManager.RegisterHandler(INIT_PETSKILL, new System.Action(this.InitPetSkill));
		EventManager.RegisterHandler(ADD_PETSKILLITEM, new System.Action(this.AddPetSkillItem));
	}

	public void Clean()
	{
		currentPetSkill = null;
		if (othersSkill != null)
			othersSkill.Clear();
		othersSkill = null;

		// New delegates built from the same instance and method compare equal to the registered
		// ones, so removing them this way works.
		EventManager.RemoveHandler(INIT_PETSKILL, new System.Action(this.InitPetSkill));
		EventManager.RemoveHandler(ADD_PETSKILLITEM, new System.Action(this.AddPetSkillItem));
	}

	private void Init()
	{
		// Both containers are created together, on the first call and again after Clean has nulled
		// them.
		if (currentPetSkill == null)
		{
			currentPetSkill = new CurrentPetSkillUnit();
			othersSkill = new Dictionary<int, List<PetSkillUnit>>();
		}
	}

	private void InitPetSkill()
	{
		Init();
		var petList = PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.PetList;
		othersSkill.Clear();
		foreach (var pet in petList)
		{
			AddPetSkill(pet);
		}
	}

	private void AddPetSkill(PetItem pet)
	{
		// Pets with a negative seq add no skills.
		if (pet.seq < 0)
		{
			return;
		}
        
		List<PetSkillUnit> newSkill = null;
		// Callers clear othersSkill first, so the key is normally absent. If the pet list holds a
		// seq twice, the second Add below throws on the duplicate key.
		if (othersSkill.ContainsKey (pet.seq)) 
		{
			newSkill = othersSkill [pet.seq];
		} 
		else 
		{
			newSkill = new List<PetSkillUnit>();
		}
		foreach (uint skillID in pet.skillIDs)
		{
            var skill = DataManager.GetInstance().resContainer.GetResPetSkillLevel((int)skillID);
			var skillUnit = new PetSkillUnit();
			skillUnit.ID = (int) skillID;
			skillUnit.skillType = (PetSkillType)skill.iSkillType;
			skillUnit.subType = skill.iSubType;
			skillUnit.needItemCount = skill.iCondition;
			// The table stores the probability as a percentage; 75 becomes 0.75.
			skillUnit.probability = skill.iProbability / 100.0f;
			skillUnit.scoreIncrease = skill.iScoreIncrease;
			skillUnit.bagScoreIncrease = skill.iBagScoreIncrease;
			skillUnit.desc = TdrHelper.ConvertTDRString(skill.szDesc);

			if (skillUnit.subType == anyFlag)
			{
				skillUnit.isAny = true;
			}
			newSkill.Add(skillUnit);
		}

		othersSkill.Add(pet.seq, newSkill);
	}

	private void AddPetSkillItem()
	{
		Init();
		var petList = PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.PetList;
		var currentPet = PlayerCharacters.Instance.PlayerBag.equipmentBag.PetBag.curPet;
		othersSkill.Clear();
		foreach (var pet in petList)
		{
			if (currentPet != null)
			{
				// The current pet is left out, so its skills do not also count toward the bag
				// bonus. currentPetSkill is not changed here.
				if (pet.seq == currentPet.seq)
				{
					continue;
				}
			}

			AddPetSkill(pet);
		}
	}

	public void ChangeCurrentPetSkill(PetItem newPet)
	{
		// Every pet is rebuilt, including the new one. Then the new pet's list moves from
		// othersSkill into currentPetSkill, so it counts once, at scoreIncrease. If the seq is
		// missing, for example because it is negative, currentPetSkill keeps its previous skills.
		InitPetSkill();
		if (othersSkill.ContainsKey(newPet.seq))
		{
			currentPetSkill.Clear();
			currentPetSkill.petID = newPet.seq;
			currentPetSkill.currentSkill = othersSkill[newPet.seq];
			othersSkill.Remove(newPet.seq);
		}
	}

	public int ItemScoreCalculation(PetSkillType type, int subType)
	{
		int score = 0;
		// In DailyTask mode pet skills never add score.
		if (DataManager.GetInstance() && DataManager.GetInstance().currentLevelMode == LevelManager.LevelMode.DailyTask)
		{
			return score;
		}

		if (currentPetSkill != null && currentPetSkill.currentSkill != null)
		{
			foreach (var skill in currentPetSkill.currentSkill)
			{
				// The branches test in order: any-subtype, exact subtype, then boss. Each does its
				// own probability roll, so a failed roll lets a later branch whose condition also
				// holds roll again.
				if (type == skill.skillType && skill.isAny && GameHelper.TestProbability(skill.probability))
				{
					score += skill.scoreIncrease;
				}
				else if (type == skill.skillType && subType == skill.subType && GameHelper.TestProbability(skill.probability))
				{
					score += skill.scoreIncrease;
				}
				else if (type == skill.skillType && skill.subType == 13 && GameHelper.TestProbability(skill.probability))
				{
					switch ((BaseEnemy.EnemyID)subType)
					{
						case BaseEnemy.EnemyID.BossAxeman:
						case BaseEnemy.EnemyID.BossWizard:
						case BaseEnemy.EnemyID.BossTank:
						case BaseEnemy.EnemyID.BossKnight:
						case BaseEnemy.EnemyID.BossGargoyle:
							{
								score += skill.scoreIncrease;
								break;
							}
						default:
							break;
					}
				}
			}
		}
		if (othersSkill != null)
		{
			foreach (var skillList in othersSkill.Values)
			{
				foreach (var skill in skillList)
				{
					// Same matching as above, but other pets in the bag pay bagScoreIncrease
					// instead of scoreIncrease.
					if (type == skill.skillType && skill.isAny && GameHelper.TestProbability(skill.probability))
					{
						score += skill.bagScoreIncrease;
					}
					else if (type == skill.skillType && subType == skill.subType && GameHelper.TestProbability(skill.probability))
					{
						score += skill.bagScoreIncrease;
					}
					else if (type == skill.skillType && skill.subType == 13 && GameHelper.TestProbability(skill.probability))
					{
						switch ((BaseEnemy.EnemyID)subType)
						{
							case BaseEnemy.EnemyID.BossAxeman:
							case BaseEnemy.EnemyID.BossWizard:
							case BaseEnemy.EnemyID.BossTank:
							case BaseEnemy.EnemyID.BossKnight:
							case BaseEnemy.EnemyID.BossGargoyle:
								{
									score += skill.bagScoreIncrease;
									break;
								}
							default:
								break;
						}
					}
				}
			}
		}

		return score;
	}

	public int GameOverScoreCalculation()
	{
		int score = 0;

		if (currentPetSkill != null && currentPetSkill.currentSkill != null)
		{
			foreach (var skill in currentPetSkill.currentSkill)
			{
				// Only GlobalScore skills count at game over, and their subtype is not checked.
				if (skill.skillType == PetSkillType.GlobalScore && GameHelper.TestProbability(skill.probability))
				{
					score += skill.scoreIncrease;
				}
			}
		}
		if (othersSkill != null)
		{
			foreach (var skillList in othersSkill.Values)
			{
				foreach (var skill in skillList)
				{
					if (skill.skillType == PetSkillType.GlobalScore && GameHelper.TestProbability(skill.probability))
					{
						score += skill.bagScoreIncrease;
					}
				}
			}
		}

		return score;
	}

	public static int GetPetSkillScoreInGameOver()
	{
		return DataManager.GetInstance().petSkillManager.GameOverScoreCalculation();
	}

	public static void UpdateScoreToGameData(PetSkillType type, int subType)
	{
		// A subType of 0 skips the calculation, so no score update is sent.
		if (DataManager.GetInstance() && GameData.GetInstance() && subType != 0)
		{
			int score = DataManager.GetInstance().petSkillManager.ItemScoreCalculation(type, subType);
			GameData.GetInstance().UpdatePetSkillScore(score);
		}
	}

	public class PetSkillUnit
	{
		public int ID;
		public PetSkillType skillType;
		public int subType = -1;
		public float probability;
		public int needItemCount;
		public int scoreIncrease;
		public int bagScoreIncrease;
		public string desc = string.Empty;
		public bool isAny;

		/// <summary>
		/// Restores the same values a new instance starts with.
		/// </summary>
		public void Rest()
		{
			ID = 0;
			skillType = PetSkillType.None;
			subType = -1;
			probability = 0;
			needItemCount = 0;
			scoreIncrease = 0;
			bagScoreIncrease = 0;
			desc = string.Empty;
			isAny = false;
		}
	}

	private class CurrentPetSkillUnit
	{
		public int petID;
		public List<PetSkillUnit> currentSkill;

		public CurrentPetSkillUnit()
		{
			currentSkill = new List<PetSkillUnit>();
		}

		public void Clear()
		{
			petID = 0;
			// currentSkill becomes null here. ChangeCurrentPetSkill sets it again right after, and
			// the score methods check for null.
			currentSkill = null;
		}
	}
}
