/*
 * Writes the inspector-set build time and version into this object's UILabel once, on Start.
 */
using UnityEngine;

public class VersionInfo : MonoBehaviour {
	public string version;
	public string buildTime;
	
	void Start(){
		UILabel label = GetComponent<UILabel>();
		label.text = string.Format( "BuildTime: {0} Version: {1}", buildTime, version );
	}
}
