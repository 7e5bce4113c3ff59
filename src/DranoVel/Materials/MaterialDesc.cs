using UnityEngine;

public class MaterialDesc : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Hides only this popup. MaterialInfo.OnDisable also hides it.
	/// </summary>
	public void OnClose()
	{
		gameObject.SetActive(false);
	}
}
