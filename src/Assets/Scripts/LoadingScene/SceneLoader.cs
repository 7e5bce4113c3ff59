/*
 * Drives the loading screen. Awake resets the bar, unloads unused assets and hides the progress
 * group. Start then loads the scene named by the LoadingController singleton, using a coroutine
 * that begins an async load with activation held back. Update mirrors load progress onto the bar
 * and sets AlmostDone once progress reaches 0.9. At that point it activates the scene itself if
 * sceneActivation is set; otherwise ActivateScene must be called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneLoader : MonoBehaviour {

	private AsyncOperation async = null;

	public bool sceneActivation = true;
	private bool almostDone = false;
	
	public GameObject progressGroup;
	public UIProgressBar progressBar;
	public UILabel	princessTip;
	public SpriteUvAnimationHelper uvHelper;
	
	public bool AlmostDone {
		get{ return almostDone; }
	}

	// Use this for initialization
	void Awake () {
		if( progressBar != null ){
			progressBar.value = 0f;
		}
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		progressGroup.SetActive(false);
	}
	
	void Start(){
		LoadScene( BaseSingletonClass<LoadingController>.Instance.sceneName );
	}
	
	void LoadScene(string sceneName){
		progressGroup.SetActive(true);
		if (princessTip != null){
			AddPrincessTip();
		}
		
		StartCoroutine(DoLoadScene( sceneName ));
	}

	private void AddPrincessTip(){
		if(DataManager.GetInstance() == false){
			return ;
		}
		
		OvResContainer resourceContain = DataManager.GetInstance().resContainer;
		// Integer Random.Range excludes its upper bound, so this picks an index from 1 to the tip
		// count, e.g. 1 to 5 for five tips; HasResTips guards against indices with no entry.
		int index = Random.Range (1, resourceContain.GetResTipsDictionary().Count+1);
		if (resourceContain.HasResTips(index)){
			princessTip.text = string.Format("小贴士: {0}", TdrHelper.ConvertTDRString(resourceContain.GetResTips(index).szDesc));
		}
	}
	
	IEnumerator DoLoadScene(string sceneName){
		yield return new WaitForEndOfFrame(); //等待一帧,使进度条显示
		Application.backgroundLoadingPriority = ThreadPriority.High;
		
		async = Application.LoadLevelAsync(sceneName);
		// While activation is off, async progress stops at 0.9 until allowSceneActivation becomes
		// true.
		async.allowSceneActivation = false;
		
		yield return async;
	}
	
	//	Update is called once per frame
	void Update () {
		if(async != null){
			if ( progressBar != null ){
				// Progress is scaled by 1.12, so the held 0.9 shows as just over full (0.9 × 1.12
				// = 1.008).
				progressBar.value = async.progress*1.12f;
				if (uvHelper != null){
					uvHelper.UpdateSizeWidth( progressBar.value );
					uvHelper.u -= 0.02f;
				}

			}

			almostDone = (async.progress >= 0.9f);
			if( almostDone && sceneActivation == true ){
				async.allowSceneActivation = true;
			}
			if(async.isDone){
				// Clearing async after completion stops further bar updates and makes
				// ActivateScene only log.
				async = null;
			}
		}
	}
	
	public void ActivateScene(){
		if ( async == null ){
			GameDebug.Log("Null async object");
			return;
		}
		async.allowSceneActivation = true;
	}
}
