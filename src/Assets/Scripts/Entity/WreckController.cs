/*
 * Animates a broken-apart object. On Awake it records each direct child that has a renderer as a
 * fragment, along with that child's starting local pose. Explode then restores those poses and
 * gives each fragment a random direction in the XY plane and a random spin, and Update moves,
 * spins, tints and optionally rescales the fragments. Once the duration passes, Update hands the
 * GameObject back to the enemy pool. Explode needs the list that Awake builds, and Update reads
 * the velocity, axis and speed that Explode stores.
 */
using System.Collections.Generic;
using UnityEngine;

public class WreckController : MonoBehaviour {

	/// <summary>
	/// Per-child state: the src fields hold the pose captured in Awake so Explode can restore it,
	/// while velocity and the rotation values are rolled again on each Explode.
	/// </summary>
	class Fragment
	{
		public Vector3 velocity;
		public Vector3 rotationAxis;
		public float rotationSpeed;
		public Transform node;
		public Vector3 srcPosition;
		public Vector3 srcScale;
		public Quaternion srcRotation;
		public Material material;
	}

	public float angle;
	public float angleRandom = 20.0f;
	public float linearSpeed = 2.0f;
	public float linearSpeedRandom = 0.5f;
	public float rotationSpeed = 90.0f;
	public float rotationSpeedRandom = 25.0f;
	public Color startColor = Color.white;
	public Color endColor = Color.white;
	public bool useBillboardRotation;
	
	public bool enableScale;
	public AnimationCurve scaleCurve;
	public float scaleFactor;
	public float scaleOffset;
	
	public Vector3 acceleration;
	public float duration = 2;
	
	private List<Fragment> fragmentList;
	
	private float timer = 0;
	
	void Awake () {
		fragmentList = new List<Fragment>();
	
		foreach( Transform node in transform )
		{
			// Only direct children are visited, but the renderer may sit deeper in a child's
			// hierarchy; children without one are skipped with a warning and never animate.
			Renderer renderer = node.GetComponentInChildren<Renderer>();
			if(renderer == null)
			{
				GameDebug.LogWarning("No renderer");
				continue;
			}
			
			Fragment fragment = new Fragment();
			fragment.node = node;
			// Reading renderer.material gives the renderer its own material instance, so the color
			// fade in Update changes only this fragment.
			fragment.material = renderer.material;
			fragment.srcPosition = node.transform.localPosition;
			fragment.srcRotation = node.transform.localRotation;
			fragment.srcScale = node.transform.localScale;
			
			fragmentList.Add(fragment);
		}
		
		Init();
	}
	
	void Init()
	{
		timer = 0;
		Explode();
	}
	
	void Update () {
		
		// percent goes from 0 toward 1 over duration and drives both the color fade and the scale
		// curve; Color.Lerp clamps it, so duration 2 and timer 1 give 0.5, halfway between
		// startColor and endColor.
		float percent = timer / duration;
		foreach(Fragment fragment in fragmentList)
		{
			// Acceleration is added to velocity before the position step, both scaled by the frame
			// time.
			fragment.velocity += acceleration * Time.deltaTime;
			
			Vector3 deltaPosition = fragment.velocity * Time.deltaTime;
			fragment.node.transform.position += deltaPosition;
			fragment.node.transform.Rotate( fragment.rotationAxis, fragment.rotationSpeed * Time.deltaTime );
			
			fragment.material.color = Color.Lerp(startColor, endColor, percent);
			
			if( enableScale )
			{
				// Scale is the curve value times scaleFactor times the original scale, plus a
				// uniform offset; e.g. curve 0.5, factor 2, srcScale (1,1,1) and offset 0.1 give
				// 1.1 on each axis.
				Vector3 scale = scaleCurve.Evaluate(percent) * scaleFactor * fragment.srcScale + Vector3.one * scaleOffset;
				fragment.node.transform.localScale = scale;
			}
		}
		
		timer += Time.deltaTime;
		if( timer > duration )
		{
			// Past duration the whole wreck goes back to the pool rather than being destroyed.
			EnemyObjectPool.GetInstance().FreeObject( gameObject );
		}
	}
	
	public void Explode()
	{
		foreach(Fragment fragment in fragmentList)
		{
			float velocity = linearSpeed + Random.Range( -linearSpeedRandom, linearSpeedRandom );
			// The direction is the base angle plus up to ±angleRandom degrees about Z, applied to
			// +X, so angle 90 with no randomness sends fragments along +Y.
			float angle = this.angle + Random.Range( -angleRandom, angleRandom );
			Quaternion rotation = Quaternion.Euler(0, 0, angle);
			Vector3 direction = rotation * Vector3.right;
			
			fragment.velocity = direction * velocity;
			// Billboard mode spins fragments only about Z so they keep facing the same way;
			// otherwise each gets a random axis.
			if( useBillboardRotation )
			{
				fragment.rotationAxis = Vector3.forward;
			}
			else
			{
				fragment.rotationAxis = Random.onUnitSphere;
			}
			fragment.rotationSpeed = rotationSpeed + Random.Range(-rotationSpeedRandom, rotationSpeedRandom);
			
			// Restoring the Awake snapshot makes a repeated Explode start from the intact shape
			// rather than from where the last flight ended.
			fragment.node.localPosition = fragment.srcPosition;
			fragment.node.localRotation = fragment.srcRotation;
			fragment.node.localScale = fragment.srcScale;
		}
	}
}
