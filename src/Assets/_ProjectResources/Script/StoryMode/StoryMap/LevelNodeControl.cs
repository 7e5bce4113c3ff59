/*
 * Shows one story map level node from its LevelNode data: number, font by monster difficulty,
 * stars earned, lock or key-lock icon, base highlights and a grey tint when locked. During an
 * unlock sequence ResetView draws it as locked and blocks clicks until AnimationOver redraws the
 * real state. Clicks open the unlock panel for key-locked levels, or the detail and friend panels
 * for open ones.
 */
using System;
using UnityEngine;

/// <summary>
/// 剧情地图上的一个关卡节点：关卡号、评星、锁定状态，点击打开关卡详情
/// </summary>
public class LevelNodeControl : MonoBehaviour
{
	public int levelID;

	public UISprite levelIcon;

	public UILabel levelNumber;

	public GameObject[] stars;

	public UIButton detailInfoButton;

	public LevelLineControl lineControl;

	public LevelLineControl previousLineControl;

	internal StoryModeController.LevelNode owner;

	internal LevelNodeDetail detailPanel;

	internal FriendsScrollView friendPanel;

	internal UnlockChapterControl unlockLevelPanel;

	internal GameObject unlockSfx;

	internal UIFont fontMat;

	internal UIFont[] levelNumberColor;

	internal GameObject keyLockedIcon;

	internal GameObject lockIcon;

	internal GameObject starBg;

	internal GameObject bottomLight;

	internal LevelNodeControl nextNodeControl;

	private bool animating;

	private void Awake()
	{
		// Registered in Awake, so detailInfoButton must already be assigned when the object wakes.
		EventDelegate.Add(detailInfoButton.onClick, ClickDetailInfo);
	}

	/// <summary>
	/// 按关卡数据刷新显示
	/// </summary>
	public void UpdateView()
	{
		animating = false;
		ShowState(owner.levelLockState);
	}

	/// <summary>
	/// 解锁动画播放前的显示：按未解锁显示
	/// </summary>
	public void ResetView()
	{
		animating = true;
		ShowState(StoryModeController.LevelLockState.Locked);
	}

	/// <summary>
	/// 通向本节点的连线动画结束
	/// </summary>
	public void AnimationOver(bool flag)
	{
		// Acts only while a ResetView is pending, so a line finishing after a normal UpdateView
		// changes nothing.
		if (animating)
		{
			UpdateView();
		}
	}

	public void PlayUnlockEffect(GameObject unlockFx)
	{
		if (unlockFx == null)
		{
			return;
		}
		GameObject fx = NGUITools.AddChild(gameObject, unlockFx);
		fx.SetActive(true);
		// Destroyed after two seconds whatever the effect's own length.
		Destroy(fx, 2f);
	}

	private void ShowState(StoryModeController.LevelLockState state)
	{
		bool locked = state == StoryModeController.LevelLockState.Locked;
		// Falls back to fontMat when no per-difficulty fonts are set or the difficulty index is
		// past the array's end.
		levelNumber.bitmapFont = levelNumberColor != null && levelNumberColor.Length > (int)owner.monsterDifficulty ? levelNumberColor[(int)owner.monsterDifficulty] : fontMat;
		// levelID is zero-based, so ID 0 is labelled 1.
		levelNumber.text = (levelID + 1).ToString();
		for (int i = 0; i < stars.Length; i++)
		{
			// Stars show only for passed levels; appraiseLevel 2 lights the first two.
			stars[i].SetActive(state == StoryModeController.LevelLockState.Passed && i < owner.appraiseLevel);
		}
		SetActive(lockIcon, locked && !owner.keyLocked);
		SetActive(keyLockedIcon, locked && owner.keyLocked);
		SetActive(starBg, state == StoryModeController.LevelLockState.Passed);
		SetActive(bottomLight, state == StoryModeController.LevelLockState.Unlocked);
		levelIcon.color = locked ? Color.gray : Color.white;
	}

	private static void SetActive(GameObject go, bool active)
	{
		if (go != null)
		{
			go.SetActive(active);
		}
	}

	/// <summary>
	/// 点击节点：未解锁的钥匙关打开解锁面板，已解锁的打开关卡详情
	/// </summary>
	public void ClickDetailInfo()
	{
		if (owner == null || animating)
		{
			return;
		}
		if (owner.levelLockState == StoryModeController.LevelLockState.Locked)
		{
			if (owner.keyLocked && unlockLevelPanel != null)
			{
				unlockLevelPanel.levelNode = owner;
				NGUITools.SetActive(unlockLevelPanel.gameObject, true);
				unlockLevelPanel.UpdateView();
			}
			// Locked levels without a key lock, or with no unlock panel, ignore the click.
			return;
		}
		detailPanel.Show(owner);
		if (friendPanel != null)
		{
			friendPanel.independentPanel = false;
			friendPanel.friendDataList = owner.friendData;
			friendPanel.UpdateView();
		}
	}
}
