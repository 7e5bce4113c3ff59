/*
 * Flies a projectile along a gravity arc aimed to land on a target point, then reacts to the first
 * trigger tagged Player or Ground. Init must run first: it works out the launch velocity and
 * stores gravity as the acceleration. Update then advances velocity before position each frame and
 * turns the object to face its travel direction. On contact, a Player gets a Damage message,
 * either tag gets the optional hit effect, and the projectile destroys itself.
 */
using UnityEngine;

public class BallisticProjectile : MonoBehaviour {
	public DamageType damageType = DamageType.Bullet;
	public DamageAlgorithm algorithm;
	public DamageEffect effect;
	public float damagePoint;
	public GameObject hitFx;
	public bool enableDebug = false;

	private Vector3 velocity;
	private Vector3 acceleration;
	private Vector3 targetPosition;
	private float elpasedTime = 0f;

	// Update is called once per frame
	void Update () {
		velocity += acceleration * Time.deltaTime;
		transform.position += velocity * Time.deltaTime;

		// Turns the object's local left axis onto the travel direction, so the model's left side
		// leads.
		Quaternion rotation = Quaternion.FromToRotation(Vector3.left, velocity);
		transform.rotation = rotation;

		if(enableDebug)
		{
			Debug.DrawLine(transform.position, targetPosition);
		}
	}

	public void Init(Vector3 startPosition, Vector3 targetPosition, float gravity, float angle)
	{
		Vector3 horizontalTargetVector = targetPosition - startPosition;
		horizontalTargetVector.y = 0;
		float horizontalDistance = horizontalTargetVector.magnitude;

		float height = 0f;
		// Only a drop is counted; a target above the start is aimed at as if it were level (height
		// 0).
		if(targetPosition.y < startPosition.y)
		{
			height = startPosition.y - targetPosition.y;
		}
		float absGravity = Mathf.Abs(gravity);
		// Solves the launch speed for the given angle a, distance D and drop h: v² = g·D² / (cos
		// a·(2D·sin a + 2h·cos a)). Example: D = 10, h = 0, a = 45°, |g| = 9.81 gives tmp =
		// 0.707·14.14 = 10 and speed = 10·√0.981 ≈ 9.9.
		float tmp = Mathf.Cos(angle * Mathf.Deg2Rad) * (2*horizontalDistance*Mathf.Sin(angle*Mathf.Deg2Rad) + 2*height*Mathf.Cos(angle*Mathf.Deg2Rad));
		float speed = horizontalDistance * Mathf.Sqrt(absGravity / tmp);

		Vector3 direction = horizontalTargetVector.normalized;
		// Axis is horizontal and perpendicular to the aim, so a positive angle tilts the flat
		// direction upward in the vertical plane through the target.
		Vector3 axis = Vector3.Cross(direction, Vector3.up);

		Quaternion rotation = Quaternion.AngleAxis(angle, axis);
		velocity = rotation * (direction * speed);
		// Speed uses the magnitude of gravity but acceleration keeps its sign, so gravity must be
		// negative to pull the arc down.
		acceleration = new Vector3(0, gravity, 0);

		if(enableDebug)
		{
			GameDebug.Log("velocity = " + velocity);
		}

		this.targetPosition = targetPosition;
	}

	void OnTriggerEnter(Collider other)
	{
		// Triggers with any other tag are ignored, and the projectile keeps flying.
		if(!(other.CompareTag("Player") || other.CompareTag("Ground")))
		{
			return;
		}

		if(enableDebug)
		{
			GameDebug.Log(name + " collides with " + other.name);
		}

		if(!other.CompareTag("Ground"))
		{
			DamageArgs damageArgs = new DamageArgs(damageType, damagePoint, effect);
			damageArgs.algorithm = algorithm;
			// DontRequireReceiver lets the message reach objects that have no Damage method
			// without raising an error.
			other.SendMessage("Damage", damageArgs, SendMessageOptions.DontRequireReceiver);

			// Fx
			if(hitFx)
			{
				GameObject fx = Object.Instantiate(hitFx) as GameObject;
				// Adding to the effect's own spawn position keeps the prefab's position as an
				// offset from the impact point.
				fx.transform.position += transform.position;
			}
		}
		else
		{
			if(hitFx)
			{
				GameObject fx = Object.Instantiate(hitFx) as GameObject;
				fx.transform.position += transform.position;
			}
		}

		// Every accepted contact ends the projectile, whether it hit a Player or the Ground.
		Kill();
	}

	void Kill()
	{
		Destroy(gameObject);
	}
}
