using UnityEngine;
/// <summary>
/// 	when inactive gameobject,isdestroy or disable this script.
/// </summary>
public class NodeAnimation : MonoBehaviour {
	Animator animator;
	public string endTagName = "End";
	int tagHash;
	void Awake()
	{
		animator = GetComponent<Animator>();
		tagHash = Animator.StringToHash(endTagName);
	}
	void Update () {
		// Only layer 0 is checked. Once an end-tagged state is reached, Update stops until the
		// script is re-enabled.
		if(animator.GetCurrentAnimatorStateInfo(0).tagHash == tagHash)
			enabled = false;
	}
}
