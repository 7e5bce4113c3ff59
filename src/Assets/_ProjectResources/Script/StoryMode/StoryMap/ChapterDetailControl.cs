/*
 * Renders a chapter's name, star progress and reward icons from its ChapterData, wiring each
 * reward button to StoryModeController.GetChapterReward. Both owner and viewController must be set
 * before UpdateView; without an owner it does nothing.
 */
using UnityEngine;

/// <summary>
/// 章节信息：章节名、获得的星数与章节奖励，满足条件的奖励可以领取
/// </summary>
public class ChapterDetailControl : MonoBehaviour
{
	public UILabel chapterName;

	public UILabel starNumber;

	public IconItem[] rewardIcons;

	public GameObject[] rewardGot;

	internal StoryModeController viewController;

	internal StoryModeController.ChapterData owner;

	public void UpdateView()
	{
		if (owner == null)
		{
			return;
		}
		chapterName.text = owner.chapterName;
		// The last rewardCondition entry is the total shown, so 7 stars against conditions {3,6,9}
		// reads "7/9".
		starNumber.text = owner.currentStar + "/" + owner.rewardCondition[owner.rewardCondition.Length - 1];
		for (int i = 0; i < rewardIcons.Length; i++)
		{
			bool show = i < owner.reward.Length;
			NGUITools.SetActive(rewardIcons[i].gameObject, show);
			if (!show)
			{
				continue;
			}
			StoryModeController.Reward reward = owner.reward[i];
			IconItem item = rewardIcons[i];
			item.owner = reward;
			item.dataPointer = reward.dataPointer;
			item.icon.spriteName = reward.iconName;
			item.iconNumber.text = reward.number > 1 ? reward.number.ToString() : string.Empty;
			// Buttons are clickable only while the reward's condition is met and not yet claimed.
			item.iconButton.isEnabled = reward.iconState == StoryModeController.RewardIconState.ConditionSatisfied;
			// Clearing first stops repeated refreshes from stacking click handlers.
			item.iconButton.onClick.Clear();
			EventDelegate.Add(item.iconButton.onClick, () => viewController.GetChapterReward(item));
			NGUITools.SetActive(rewardGot[i], reward.iconState == StoryModeController.RewardIconState.RewardGot);
		}
	}
}
