/*
 * Each frame, checks whether the Animator's base layer has reached a state tagged endTagName, then
 * deactivates the object or, if onlyDeactivate is off, destroys it.
 */
using UnityEngine;

public class AutoDestructAnimator : MonoBehaviour
{
	private Animator animator;

	public string endTagName = "EndState";

	private int tagHash;

	public bool onlyDeactivate = true;

	public AutoDestructAnimator()
	{
	}

	private void Awake()
	{
		this.animator = base.GetComponent<Animator>();
		// The hash is taken once here, so endTagName changes after Awake have no effect.
		this.tagHash = Animator.StringToHash(this.endTagName);
	}

	private void Update()
	{
		if (this.animator.GetCurrentAnimatorStateInfo(0).tagHash == this.tagHash)
		{
			if (!this.onlyDeactivate)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
			else
			{
				base.gameObject.SetActive(false);
			}
		}
	}
}
