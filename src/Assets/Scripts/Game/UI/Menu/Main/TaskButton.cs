/*
 * Shows a badge count of completed tasks, plus one when the player is VIP with an unclaimed award,
 * refreshed on creation and on each TASK_UPDATE event.
 */
using UnityEngine;

public class TaskButton : MonoBehaviour 
{
	public NumAndBg numAndBg;

	void Awake()
	{
		EventManager.RegisterHandler("TASK_UPDATE",UpdateNum);
		UpdateNum();
	}

	void OnDestroy()
	{
		EventManager.RemoveHandler("TASK_UPDATE",UpdateNum);
	}

	void UpdateNum()
	{
		int vipHasTask = 0;

		if(Vipitem.isVip && !Vipitem.hasGetAward)
		{
			vipHasTask = 1;
		}
        
        numAndBg.SetNum(PlayerCharacters.Instance.task.AllCompleteCount + vipHasTask);
	}
}
