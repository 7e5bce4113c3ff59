/*
 * Tracks hit points for a shield object and switches among staged effects as the HP ratio falls
 * past each configured threshold. It messages its owner when HP reaches zero. Accepted Damage
 * messages start a short invincibility window that Update counts down. EnableShield clears that
 * state, refills HP and replays the top stage.
 */
using System;
using UnityEngine;

public class Shield : MonoBehaviour
{
	/// <summary>
	/// One visual stage. Its fx plays while the HP ratio is at or above percentage and below the
	/// next higher stage's threshold.
	/// </summary>
	[Serializable]
	public class ShieldConfig
	{
		public GameObject fx;
		[Range(0, 1)]
		public float percentage;
	}

	public float maxHP = 100f;
	private float hp;
	public float HP
	{
		get { return hp; }
		set
		{
			hp = value;
			// Every assignment, even of an unchanged value, reruns stage selection.
			OnHPChanged();
		}
	}

	public GameObject owner;
	public ShieldConfig[] shieldConfigs;
	public GameObject breakFx;
	public GameObject hitFx;

	public float invincibleTime = 0.2f;
	public bool enableDebug;

	private float timer;
	private bool isInvincible;
	private ShieldConfig currentShield;
	

	private void Awake()
	{
		// Sorts stages from highest to lowest threshold so OnHPChanged can take the first match.
		// The last entry needs threshold zero so that every clamped ratio finds a stage.
		Array.Sort(shieldConfigs, (lhs, rhs) =>
		{
			return rhs.percentage.CompareTo(lhs.percentage);
		});
		var min = shieldConfigs[shieldConfigs.Length - 1];
		if (min.percentage != 0f)
		{
			GameDebug.LogError("Min value must be zero");
		}


	}


	private void OnDrawGizmos()
	{
		if (GetComponent<Collider>())
		{
			Gizmos.color = Color.green;
			Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
		}
	}

	public void EnableShield(bool enable)
	{
		isInvincible = false;
		timer = 0f;
		// Clearing the current stage before refilling HP makes OnHPChanged see a change and replay
		// the top stage's fx.
		currentShield = null;
		HP = maxHP;
		gameObject.SetActive(enable);

		if (!enable)
		{
			foreach (var info in shieldConfigs)
			{
				GameHelper.StopFx(info.fx);

			}
		}

		if (enableDebug)
		{
			GameDebug.Log("EnableShield: " + enable);
		}
	}

	private void OnHPChanged()
	{
		var percentage = Mathf.Clamp01(hp / maxHP);

		ShieldConfig newShield = null;

		foreach (var info in shieldConfigs)
		{
			// With stages 1, 0.5 and 0, maxHP 100 and hp 60, the ratio is 0.6, and 0.5 is the
			// first threshold it meets. Negative hp clamps to 0 and selects the zero stage.
			if (percentage >= info.percentage)
			{
				newShield = info;
				break;
			}
		}

		if (newShield == currentShield)
			return;

		foreach (var info in shieldConfigs)
		{
			if (info == newShield)
				continue;

			GameHelper.StopFx(info.fx);
		}

		GameHelper.PlayFx(newShield.fx);

		currentShield = newShield;
	}

	private void Update()
	{
		if (isInvincible)
		{
		    timer -= Time.deltaTime;
			if (timer < 0f)
			{
				isInvincible = false;
			}
		}
	}

	private void Damage(DamageArgs args)
	{
		if (isInvincible)
			return;

		if (AudioManager.GetInstance())
		{
			AudioManager.GetInstance().PlayAudio("HitShield");
		}

		isInvincible = true;
		// Further hits are ignored until Update has counted invincibleTime seconds down below
		// zero.
		timer = invincibleTime;

		var hitfx = ParticleManager.GetInstance().CreateFx(hitFx, "Attack");
		if (hitfx != null) hitfx.transform.position += transform.position;

		HP -= args.damage;

		if (enableDebug)
		{
			GameDebug.Log(gameObject.name + " get damage: " + args.damage + ", type = " + args.type);
		}

		// Nothing here deactivates the shield. Each later hit accepted while hp is at or below
		// zero repeats this block and messages the owner again.
		if (hp <= 0)
		{
			if (enableDebug)
			{
				GameDebug.Log("Shield broken");
			}
			ParticleManager.GetInstance().PlayFx(breakFx, "Attack");
			GameHelper.PlayFx(breakFx);

			// Sent without DontRequireReceiver, so Unity reports an error if owner has no
			// ShieldBroken method.
			owner.SendMessage("ShieldBroken");

			if (AudioManager.GetInstance())
			{
				AudioManager.GetInstance().PlayAudio("ShieldBroken");
			}
		}
	}
}
