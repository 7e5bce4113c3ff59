/*
 * Shows a minutes:seconds countdown from totalTime on this object's TextMesh while BeginCountDown
 * has enabled it. While it is off, every frame moves the start point to the current fixed time.
 */
using UnityEngine;

public class TimerCountDown : MonoBehaviour {

	public int totalTime=0;
	private TextMesh countDown;
	
	private bool beginCountDown = false;
	
	
	private int endTime;
	private float startTime;
	private int currentTime;
	private int second;
	private int minute;
	private string separator;
	private string showTime;
	
	public void BeginCountDown(bool enable){
		beginCountDown = enable;
	}

    private void Start()
    {
  		totalTime = 0;
		countDown = gameObject.GetComponent<TextMesh>();
    }

    private void Update(){

		if(beginCountDown == false){
			ResetTime();
			return;
		}
		
		// Elapsed seconds round up; e.g. 0.2 s elapsed with totalTime 90 gives endTime 89, shown
		// as 00:01:29.
		currentTime = Mathf.CeilToInt(Time.fixedTime - startTime);
		endTime = totalTime-currentTime;

		second = Mathf.Clamp(endTime%60,0,59);
		minute = endTime/60;

		if(second < 10){
			separator = ":0";
		}else{
			separator = ":";
		}
		
		showTime = "00:0"+minute+separator+second;
		countDown.text = showTime;
		
		// At endTime -1 the clamp and integer division still display 00:00:00, and the countdown
		// then switches itself off.
		if(endTime<0){
			endTime=0;
			beginCountDown = false;
		}
		
	}
	
	void ResetTime(){
		startTime = Time.fixedTime;
		currentTime = 0;
		second = 0;
		minute = 0;
	}
}
