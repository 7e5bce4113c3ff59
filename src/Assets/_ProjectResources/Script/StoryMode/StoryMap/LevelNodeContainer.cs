/*
 * Scene singleton holding the per-mode sprite and base-prefab data for story map level nodes.
 * Callers pick the hero or normal arrays by StoryMode, size a node's sprite and attach its base
 * objects with SetLevelNodeIcon, and set the sprite name with InitIcon. Any mode other than
 * HeroMode gets the normal arrays.
 */
using System;
using UnityEngine;

/// <summary>
/// 关卡节点的图标资源：普通/英雄模式各四种节点图标与底座
/// </summary>
public class LevelNodeContainer : MonoBehaviour
{
	[Serializable]
	public class IconResource
	{
		public string spriteName;

		public int width;

		public int height;
	}

	[Serializable]
	public class BottomIcon
	{
		public GameObject keyLockedIconPrefab;

		public GameObject lockIconPrefab;

		public GameObject starBgPrefab;

		public GameObject bottomLightPrefab;

		/// <summary>
		/// Filled by SetLevelNodeIcon and not serialized; a shared BottomIcon keeps only the
		/// objects of the last node it was applied to.
		/// </summary>
		internal GameObject keyLockedIcon;

		internal GameObject lockIcon;

		internal GameObject starBg;

		internal GameObject bottomLight;
	}

	private static LevelNodeContainer instance;

	public IconResource[] normalIcons;

	public IconResource[] heroIcons;

	public BottomIcon[] normalBottoms;

	public BottomIcon[] heroBottoms;

	public static LevelNodeContainer GetInstance()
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

	public IconResource[] GetIconControl(StoryModeController.StoryMode storyMode)
	{
		return storyMode == StoryModeController.StoryMode.HeroMode ? heroIcons : normalIcons;
	}

	public BottomIcon[] GetIconBottom(StoryModeController.StoryMode storyMode)
	{
		return storyMode == StoryModeController.StoryMode.HeroMode ? heroBottoms : normalBottoms;
	}

	/// <summary>
	/// 设置节点图标的尺寸，并在节点下生成底座图标（生成的物体记在bottomIcon中）
	/// </summary>
	public static void SetLevelNodeIcon(GameObject iconObj, IconResource icon, BottomIcon bottomIcon)
	{
		UISprite sprite = iconObj.GetComponent<UISprite>();
		sprite.width = icon.width;
		sprite.height = icon.height;
		Transform node = iconObj.transform.parent;
		bottomIcon.keyLockedIcon = AddBottom(node, bottomIcon.keyLockedIconPrefab);
		bottomIcon.lockIcon = AddBottom(node, bottomIcon.lockIconPrefab);
		bottomIcon.starBg = AddBottom(node, bottomIcon.starBgPrefab);
		bottomIcon.bottomLight = AddBottom(node, bottomIcon.bottomLightPrefab);
	}

	public static void InitIcon(int levelID, IconResource[] icons, UISprite levelIcon)
	{
		// The level ID wraps around the array, so level 5 with four icons uses icon 1; an empty
		// array throws a divide-by-zero.
		levelIcon.spriteName = icons[levelID % icons.Length].spriteName;
	}

	private static GameObject AddBottom(Transform node, GameObject prefab)
	{
		if (prefab == null)
		{
			return null;
		}
		// Reuses a child already named after the prefab, so repeat calls for one node add no
		// duplicates; a null prefab yields null.
		Transform old = node.Find(prefab.name);
		if (old != null)
		{
			return old.gameObject;
		}
		GameObject go = NGUITools.AddChild(node.gameObject, prefab);
		// Naming the child after the prefab is what lets the Find above recognise it on a later
		// call.
		go.name = prefab.name;
		return go;
	}
}
