/*
 * Drives a time-scale entry keyed by this object's name from timeCurve over duration seconds of
 * unscaled time, counting only while the level is not paused. When the time runs out, the entry is
 * set back to 1.
 */
using UnityEngine;

public class SlowMotionController : MonoBehaviour
{
	public float duration = 1.0f;
	public AnimationCurve timeCurve;
	
	public bool enableDebug;
	
	private float timer;
	private bool startFlag;
	
	public bool StartFlag
	{
		get { return startFlag; }
	}
	
	void Update()
	{
		if (!startFlag)
		{
			return ;
		}
		
		UpdateTime();
	}
	
	/// <summary>
	/// A left-sum estimate of the real time the curve spans: with count 2 and duration 1, the
	/// samples at 0 and 0.5 are each weighted 0.5.
	/// </summary>
	public float GetTotalDuration(int count)
	{
		float timeGap = duration / count;
		float totalDuration = 0;
		for (int i = 0; i < count; ++i)
		{
			float time = (float)i / count;
			
			totalDuration += timeGap * timeCurve.Evaluate(time);
		}
		
		return totalDuration;
	}
	
	void UpdateTime()
	{
		if (LevelStateMachine.GetInstance().IsPaused)
		{		
		}
		else
		{
			// Unscaled time keeps the slowdown's own length independent of the time scale it sets.
			timer += Time.unscaledDeltaTime;
		}
		
		if (timer > duration)
		{
			StopSlowdown();
			return ;
		}
		
		float percent = timer / duration;
		float ratio = timeCurve.Evaluate(percent);
		
		TimeController.GetInstance().SetTimeScale(this.name, ratio);
	}
	
	public void StartSlowdown()
	{
		startFlag = true;
		timer = 0;
		
		if (enableDebug)
		{
			GameDebug.Log("StartSlowdown " + this.name, gameObject);
		}
	}
	
	public void StopSlowdown()
	{
		startFlag = false;

		TimeController.GetInstance().SetTimeScale(this.name, 1.0f);

		// When the saved IsOut value is not 0, the global time scale is frozen after the entry is
		// restored.
		bool IsScene = BaseSingleton<SaveDataManager>.Instance.Get<int>("IsOut") == 0 ? true : false;
		
		if (!IsScene)
		{
			Debug.LogError(1);
			Time.timeScale = 0.0f;
		}
		
		if (enableDebug)
		{
			GameDebug.Log("StopSlowdown " + this.name, gameObject);
		}
	}
}
