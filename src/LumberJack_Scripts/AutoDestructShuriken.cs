/*
 * Once enabled, checks every half second whether the particle system and its children are
 * finished, then deactivates the object, returns it to the ParticleManager pool, or destroys it.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	public AutoDestructShuriken()
	{
	}

	private IEnumerator CheckAlive()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			// IsAlive(true) counts child systems too.
			if (!base.GetComponent<ParticleSystem>().IsAlive(true))
			{
				if (this.OnlyDeactivate)
				{
					base.gameObject.SetActive(false);
				}
				else if (ParticleManager.GetInstance() != null)
				{
					ParticleManager.GetInstance().FreeObject(base.gameObject);
				}
				else
				{
					UnityEngine.Object.Destroy(base.gameObject);
				}
				break;
			}
		}
	}

	private void OnEnable()
	{
		// Started again on each enable, so pooled objects that are reused keep being checked.
		base.StartCoroutine(this.CheckAlive());
	}
}
