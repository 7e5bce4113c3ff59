/*
 * Treats the player's HP as a countdown that drains every frame at a configured rate and kills the
 * main character when it reaches zero. OnEnable loads the starting value from the player info;
 * AddTime, ReduceTime and the revive methods adjust it.
 */
using UnityEngine;

public class CountdownController : MonoBehaviour 
{
	public float maxTime=60f;
	public GameObject restoreFx;
	public float countdown;

	float elapseSpeed;
	bool paused;

	public float Countdown
	{
		get{return countdown;}
	}
	// Use this for initialization
	void Start () 
	{
		// The drain per second is HpDecrementSpeed times HpDecrementScale; ReviseElapseSpeed
		// recomputes the same product.
		elapseSpeed=GameConfig.GetInstance().GetFloatParameter(GameSettingItem.HpDecrementSpeed)*GameConfig.GetInstance().GetFloatParameter(GameSettingItem.HpDecrementScale);
	}
	
	void OnEnable()
	{
		countdown=LocalMode.Instance.playerInfo.HP;
		paused=false;
	}

	void LateUpdate()
	{
		// Game time keeps adding up while the timer is paused.
		GameData.GetInstance().time+=Time.deltaTime;

		if(paused)
			return;

		countdown-=elapseSpeed*Time.deltaTime;

		if(MainCharacter.GetInstance())
		{
			ItemEffectController itemEffectController=MainCharacter.GetInstance().itemEffectController;

			if(itemEffectController.CheckCondition(typeof(HpEnhancementEffect),this))
			{
			}
		}

		// Deactivating this object stops further ticks; the next OnEnable restarts from the player
		// info HP.
		if(countdown<=0)
		{
			MainCharacter.GetInstance().SetDeadState();
			gameObject.SetActive(false);
		}
	}

	public float _currentDamage;
	public void AddTime(float second)
	{
		if(GameConfig.GetInstance())
		{
			// Restores are raised by HpRestoreExtra: 10 seconds with an extra of 0.2 become 12,
			// and the total is then clamped to 0..maxTime.
			second*=(1+GameConfig.GetInstance().GetFloatParameter(GameSettingItem.HpRestoreExtra));
		}

		countdown+=second;
		countdown=Mathf.Clamp(countdown,0,maxTime);
		GameHelper.PlayFx(restoreFx);
	}
	public void ReduceTime(float time)
	{
		float damage=time;
		// Defence is subtracted only if more than 5 damage remains; otherwise a random 2 to 6 is
		// dealt. So 20 damage against 10 defence deals 10, while 12 against 10 deals between 2 and
		// 6.
		_currentDamage=damage-LocalMode.Instance.playerInfo.Def>5?damage-LocalMode.Instance.playerInfo.Def:Random.Range(2f,6f);
		countdown-=_currentDamage;
	}

	public void Revive()
	{
		countdown=maxTime;

		//remove negative effect items icons
		EventManager.InvokeEventDelegate("EffectRemoved",new EffectItemIcon.EffectMsgUnit("HpAddItemEffect",EffectItemIcon.IconState.OnlyIcon));
	}

	public void ReviveWithHpScale(float hpScale)
	{
		countdown=maxTime*hpScale;
		// At least 1, so a small scale cannot leave the countdown at zero.
		countdown=Mathf.Max(1,countdown);
	}

	public void PauseTimer(bool pause)
	{
		paused=pause;
	}

	public void ReviseElapseSpeed()
	{
		elapseSpeed=GameConfig.GetInstance().GetFloatParameter(GameSettingItem.HpDecrementSpeed)*GameConfig.GetInstance().GetFloatParameter(GameSettingItem.HpDecrementScale);
	}
}
