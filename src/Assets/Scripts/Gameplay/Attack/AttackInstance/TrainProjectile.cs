/*
 * Breaks on a Damage message of any type. It plays the break effects, calls Drop on dropController
 * if one is set, and destroys itself.
 */
using UnityEngine;

public class TrainProjectile : MonoBehaviour
{
    public DropController dropController;
    public GameObject breakFx;
	public GameObject breakSfx;

    void Damage(DamageArgs args)
	{
		if (breakFx)
		{
            var fx = ParticleManager.GetInstance().CreateFx(breakFx, "GPE");
		    if (fx) fx.transform.position += transform.position;
		}

		if (breakSfx)
		{
			Instantiate(breakSfx);
		}

	    if (dropController)
	    {
	        dropController.Drop();
	    }

	    Destroy(gameObject);
	}

    /// <summary>
    /// Shows the collider bounds in the editor.
    /// </summary>
    void OnDrawGizmos()
    {
        if (GetComponent<Collider>())
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
        }
    }
}
