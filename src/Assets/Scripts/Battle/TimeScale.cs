/*
 * Plays a slow-motion effect in real time when enabled, then shows an end hint and counts up the
 * score. OnEnable starts the slowdown, and Update evaluates timeCurve over duration seconds to set
 * the time scale, pausing while either BattleUIPackage panel is open. When time runs out,
 * StopSlowdown restores scale 1, arms the score count-up and starts a delay. After the delay the
 * hint, its sound and a BGM cross-fade appear, in Common mode only.
 */
using UnityEngine;

public class TimeScale : MonoBehaviour 
{
	public float duration = 1;
	public AnimationCurve timeCurve;
	public GameObject hintInfo;
	public GameObject sfx;

	public UILabel scoreText;
	public float increaseAmount;
	public float increaseTime;

	public GameObject[] fxs;
    public GameObject bossDeadFx;

    public float delayTime;

	public LevelManager.LevelMode levelMode;
	public float bgmFadeOutDuration;
	public float bgmFadeInDuration;
	public float minVolume;

	/// <summary>
	/// Unscaled real-time values are used because this object changes the time scale, which would
	/// distort scaled time.
	/// </summary>
	float startTime;
	bool startFlag;
	bool isBeginTimer;
	float timer;
	float score;
	float scoreIncreased;

    bool isBeginDelay;
    float delayTimer;

	void Awake() 
	{
		if(DataManager.GetInstance()) 
		{
			levelMode = DataManager.GetInstance().currentLevelMode;
		}

		EnableHint(false);

		if(AudioManager.GetInstance()) 
		{
			AudioManager audioMgr = AudioManager.GetInstance();
			bgmFadeInDuration = audioMgr.bgmFadeInDuration;
			bgmFadeOutDuration = audioMgr.bgmFadeOutDuration;
			minVolume = audioMgr.minVolume;
		}
	}

	void OnEnable() 
	{

		EnableHint(false);
		StartSlowdown();

		
		score = GameData.GetInstance().score;
	}


	void Update() 
	{
        if (isBeginDelay)
        {
            delayTimer += Time.deltaTime;
            if (delayTimer > delayTime)
            {
                isBeginDelay = false;
                delayTimer = 0;
                EnableHint(true);
            }
        }

		if(startFlag == false)
			return;
		
		UpdateTime();
	}
	
	void UpdateTime() 
	{
        if (BaseSingleton<BattleUIPackage>.Instance.big.activeSelf ||
            BaseSingleton<BattleUIPackage>.Instance.small.activeSelf)
            return;

		// Open panels pause curve updates but not this clock, so the slowdown can end right after
		// a panel closes.
		float curTime = Time.realtimeSinceStartup - startTime;

		if(curTime > duration) 
		{
			StopSlowdown();
			return;
		}

		// Example: a duration of 2 with 0.5 s elapsed evaluates the curve at 0.25.
		float percent = curTime / duration;
		float timeScale = timeCurve.Evaluate(percent);
		TimeController.GetInstance().SetTimeScale("TimeScale", timeScale);
	}

	public void StartSlowdown() 
	{
		startFlag = true;

		startTime = Time.realtimeSinceStartup;

        if (bossDeadFx)
        {
            bossDeadFx.SetActive(true);
            bossDeadFx.GetComponent<ParticleSystem>().Play(true);
        }
	}

	public void StopSlowdown() 
	{
		startFlag = false;

		TimeController.GetInstance().SetTimeScale("TimeScale", 1);

		isBeginTimer = true;

        isBeginDelay = true;
	}

	public void EnableHint(bool enabled) 
	{
		// Showing the hint is allowed only in Common mode, while hiding always goes through.
		if(enabled && levelMode != LevelManager.LevelMode.Common) {
			return;
		}


		if(hintInfo != null) 
		{
			hintInfo.SetActive(enabled);
		}

		if(enabled && sfx) 
		{
			sfx.GetComponent<AudioSource>().Play();

			if(AudioManager.GetInstance()) 
			{
				AudioManager.GetInstance().CrossFadeBgm(bgmFadeInDuration , bgmFadeOutDuration , 0 , minVolume);
			}
		}
	}

	/// <summary>
	/// Not called within this class. Each call adds Time.deltaTime, and every increaseTime seconds
	/// it adds score × increaseAmount to the shown value until the full score is reached and shown
	/// exactly. Example: score 1000 with amount 0.1 shows 100, 200, and so on up to 1000.
	/// </summary>
	public void ScoreIncrease() 
	{
		if(isBeginTimer == false)
			return;

		timer += Time.deltaTime;

		if(timer <= increaseTime)
			return;

		timer = 0;
		
		scoreIncreased += score * increaseAmount;
		
		if(scoreText == null)
			return;

		if(scoreIncreased >= score) 
		{
			scoreText.text = ((int)(score)).ToString();
			isBeginTimer = false;
		}
		else 
		{
			scoreText.text = ((int)(scoreIncreased)).ToString();
		}
	}
	
	public void PlayFx() 
	{
		foreach(GameObject fx in fxs) 
		{
			fx.SetActive(true);
			fx.GetComponent<ParticleSystem>().Play(true);
		}
	}
}
