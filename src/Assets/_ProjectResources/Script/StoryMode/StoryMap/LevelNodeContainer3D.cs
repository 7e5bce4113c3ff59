/*
 * Scene singleton holding model prefab entries for story map level nodes. Callers clone an entry
 * with cloneNodeModel, spawn its model under a node icon with SetLevelNodeModel, then call
 * InitModel to name the model and hide the 2D icon; an entry without a prefab leaves the icon
 * visible.
 */
using System;
using UnityEngine;

/// <summary>
/// 关卡节点的3D怪物模型：按怪物难度取模型，放在节点图标上
/// </summary>
public class LevelNodeContainer3D : MonoBehaviour
{
	[Serializable]
	public class LevelNodeModel
	{
		public GameObject modelPrefab;

		public Vector3 localPosition;

		public Vector3 localScale = Vector3.one;

		internal GameObject model;
	}

	private static LevelNodeContainer3D instance;

	public LevelNodeModel[] levelNodeModels;

	public static LevelNodeContainer3D GetInstance()
	{
		return instance;
	}

	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public static LevelNodeModel cloneNodeModel(LevelNodeModel model)
	{
		// Copies only the settings, so the clone starts with no model and records its own spawned
		// instance without touching the shared entry.
		LevelNodeModel levelNodeModel = new LevelNodeModel();
		levelNodeModel.modelPrefab = model.modelPrefab;
		levelNodeModel.localPosition = model.localPosition;
		levelNodeModel.localScale = model.localScale;
		return levelNodeModel;
	}

	/// <summary>
	/// 在节点图标下生成模型
	/// </summary>
	public void SetLevelNodeModel(GameObject iconObj, LevelNodeModel levelNodeModel)
	{
		if (levelNodeModel.modelPrefab == null)
		{
			return;
		}
		GameObject model = UnityEngine.Object.Instantiate(levelNodeModel.modelPrefab);
		// SetParent keeps the world transform by default, so the local position, scale and
		// rotation are set afterwards.
		model.transform.SetParent(iconObj.transform);
		model.transform.localPosition = levelNodeModel.localPosition;
		model.transform.localScale = levelNodeModel.localScale;
		model.transform.localRotation = Quaternion.identity;
		levelNodeModel.model = model;
	}

	/// <summary>
	/// 有模型的节点隐藏2D图标
	/// </summary>
	public void InitModel(int levelID, LevelNodeModel levelNodeModel, UISprite levelIcon)
	{
		if (levelNodeModel.model == null)
		{
			return;
		}
		levelNodeModel.model.name = "LevelModel" + levelID;
		levelIcon.enabled = false;
	}
}
