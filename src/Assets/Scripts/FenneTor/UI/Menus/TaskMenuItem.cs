/*
 * Renders one task row from a TaskObj and forwards its button clicks. SetObj picks which button
 * shows and fills the labels, up to two chest rewards and the progress text. It also keeps the
 * task, so OnClickGetReward and OnClickGoto can hand it to the onGetReward and onClickGoto actions
 * that the owning menu assigns.
 */
using PKGMETA;
using UnityEngine;
using OvSDKUtilFunc;
using System;

public class TaskMenuItem : MonoBehaviour
{
    
    public GameObject BtnUnDone;
    public GameObject BtnReward;
    public GameObject BtnGoto;
    public GameObject btnDone;
    public GameObject progress;
    public GameObject complete;
    public GameObject livenees;
    public UISprite  firstAward;
    public UISprite secondAward;
    public UILabel LabName;
    public UILabel LabDescripe;
    public UILabel LabProgress;
    public UILabel livenessNum;
    public UILabel firstAwardNum;
    public UILabel secondAwardNum;
    public UISprite Icon;

    public Action<TaskObj> onGetReward;
    public Action<TaskObj> onClickGoto;

    // 存储该任务
    private TaskObj ownObj;

    /// <summary>
    /// Buttons are set first: an unachieved daily task shows Goto, any task with curProgress at or
    /// above maxProgress shows Reward, and others show UnDone. For daily tasks the Reward button is
    /// set again below, so a claimed daily task shows Done instead.
    /// </summary>
    public void SetObj(TaskObj obj)
    {
        if( obj.type == PKGMETA.TASK_TYPE.TASK_TYPE_DAILY
            && obj.IsAchieve() == false )
        {
            BtnGoto.SetActive(true);
            BtnUnDone.SetActive(false);
            BtnReward.SetActive(false);
        }
        else if( obj.curProgress >= obj.maxProgress )
        {
            BtnGoto.SetActive(false);
            BtnUnDone.SetActive(false);
            BtnReward.SetActive(true);
        }
        else
        {
            BtnGoto.SetActive(false);
            BtnUnDone.SetActive(true);
            BtnReward.SetActive(false);
        }

        Icon.spriteName = obj.icon;
        LabName.text = obj.name;
        LabDescripe.text = obj.descripe;

        if( obj.type == PKGMETA.TASK_TYPE.TASK_TYPE_LIVENESS )
        {
            livenees.SetActive(true);
            livenessNum.text = obj.livelessNum.ToString();
        }
        else
        {
            livenees.SetActive(false);
        }

        if (obj.type == PKGMETA.TASK_TYPE.TASK_TYPE_DAILY)
        {
            btnDone.SetActive(obj.hasGetReward);
            BtnReward.SetActive(!obj.hasGetReward && obj.IsAchieve());
        }
        else
        {
            btnDone.SetActive( false );
        }

         
		// GetChestInfo fills iconId and number through ref, and the same variables are reused for
		// the second chest. ChestIdList needs one entry for a count of 1 and two for larger
		// counts.
		if(obj.dwChestNum > 0)
		{
			firstAward.gameObject.SetActive(true);

			int number = 0;
			string iconId = string.Empty;
			PlayerTask.GetChestInfo((int)obj.ChestIdList[0], ref iconId, ref number);

			firstAward.spriteName = iconId;
			firstAwardNum.text = number.ToString();

			if (obj.dwChestNum > 1)
			{ 
				secondAward.gameObject.SetActive(true);
				
			    PlayerTask.GetChestInfo((int)obj.ChestIdList[1], ref iconId, ref number);

				secondAward.spriteName = iconId;
				secondAwardNum.text = number.ToString();

			}
			else
			{ 
				secondAward.gameObject.SetActive(false);
			}
		}
		else
		{
			firstAward.gameObject.SetActive(false);
			secondAward.gameObject.SetActive(false);
		}
        
        // The percent is rounded and capped at 100, e.g. 7 of 9 gives 78%. At 100 the complete
        // mark replaces the progress label.
        float progressDuaration = (float)obj.curProgress / (float)obj.maxProgress;
        int duarationPercent = Mathf.RoundToInt( progressDuaration * 100 );
        duarationPercent = Mathf.Min( 100, duarationPercent );

        // Stored so the click handlers can pass this task back.
        ownObj = obj;

        if( duarationPercent >= 100)
        {
            progress.SetActive(false);
            complete.SetActive(true);
        }
        else
        {
            progress.SetActive(true);
            complete.SetActive(false);
			// Tasks of the finish-only completion type show 0% until they are done.
			if(ownObj.completType == (int)COMPLET_TYPE.COMPLET_TYPE_ONLYFINISH && ownObj.curProgress < ownObj.maxProgress )
            { 
                LabProgress.text = "0%";
            }
            else
            { 
			    LabProgress.text = duarationPercent + "%";
            }
        }
    }
    
    /// <summary>
    /// Forwards the stored task to onGetReward if one is set, then plays the confirm sound when a
    /// sound manager exists.
    /// </summary>
    public void OnClickGetReward()
    {
        if ( onGetReward != null )
        {
            onGetReward(ownObj);
        }

        if( UISoundManager.GetInstance() )
        {
            UISoundManager.GetInstance().PlayConfirm();
        }
    }

    public void OnClickGoto()
    {
        if( onClickGoto != null )
        {
            onClickGoto(ownObj);
        }
    }

    /// <summary>
    /// Maps a reward type to its icon name; types outside the three cases give an empty string.
    /// </summary>
    string GetRewardIcon( TaskRewardType type )
    {
        string iconName = string.Empty;
        switch( type )
        { 
            case TaskRewardType.Coin:
                iconName = "mission_icon_01";
                break;
            case TaskRewardType.Diamond:
                iconName = "mission_icon_02";
                break;
            case TaskRewardType.Treasure:
                iconName = "mission_icon_03";
                break;
        }
        return iconName;
    }
}
