/*
 * Replays tweens whenever this object's UILabel text changes. On each change it resets and plays
 * its own UITweener and every UITweener on the target objects, which are collected once in Awake.
 * The first frame counts as a change unless the label starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextChangeScale : MonoBehaviour {

	private UILabel textLabel;
	private string lastTextString = string.Empty;
	
	private UITweener tweener;
	
	public GameObject[] targets;
	private List<UITweener[]> targetsTweeners = new List<UITweener[]>();
	
   	// Use this for initialization
	void Awake () {
		textLabel = this.gameObject.GetComponent<UILabel>();
		tweener = this.gameObject.GetComponent<UITweener>();
		
		foreach( GameObject target in targets )
		{
			// GetComponents returns an empty array when there are none, so a target without
			// tweeners adds an empty entry that the loop in Update passes over.
			UITweener[] ts = target.GetComponents<UITweener>();
			if(ts == null){
				continue;
			}
			targetsTweeners.Add(ts);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if( textLabel == null || tweener == null ){
			GameDebug.LogWarning("use this script error,the script require both UIlabel and UITweener");
			return;
		}
		if( lastTextString == textLabel.text ){
			return;
		}
		
		lastTextString = textLabel.text;
		tweener.ResetToBeginning();
		tweener.Play( true );
		
		foreach( UITweener[] ts in targetsTweeners ){
			foreach( UITweener t in ts ){
				t.ResetToBeginning();
				t.Play( true );
			}
		}
	}
}
