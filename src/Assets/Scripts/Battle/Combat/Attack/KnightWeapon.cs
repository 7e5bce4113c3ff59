/*
 * Player weapon component. It holds combo and shoot configuration for its owner and acts as the
 * hitbox. On contact with an Enemy or Breakable collider, it notifies the owner and shows a hit
 * effect on non-breakables. It then builds DamageArgs from the global WeaponAttack value, tagged
 * with the current animation name and action type, passes them through the critical-hit helper and
 * sends Damage. The internal effect, owner, animationName and damageActionType are never assigned
 * here, so whatever code sets them before a hit decides every outgoing damage's tags.
 */
using UnityEngine;

public class KnightWeapon : MonoBehaviour 
{
	public enum WeaponType
	{
		Sword,
		Spear,
		Rod,
	}

	
	public enum WeaponDetailType
	{
		Sword,
		Spear,
		FireAttrRod,
		IceAttrRod,
		PoisonAttrRod,
		ThunderAttrRod,
		DarkAttrRod,
	}

	internal DamageEffect effect;
	public Vector2 speedRange = new Vector2(1.0f, 3.0f);

	public WeaponType weaponType;
	public WeaponDetailType weaponDetailType;
	public Knight.ComboData comboA;
	public Knight.ComboData comboB;
	public Knight.ComboData comboC;
	public Knight.ComboData comboD;
	public Knight.ComboData comboE;
	public Knight.ComboData jumpAttack;
	public Knight.ShootData[] shoots;
	public Transform shootNode;
	public Knight.ShootData[] weaponShoots;
	public Transform weaponShootNode;
	public Transform directionalShootNode;
	public DamageEffect  comboEffectC;
	public DamageEffect  comboEffectD;
	public GameObject attackRangeFx;
	public GameObject hitPrefab;
	public AttackSensor attackSensor;
	public bool enableDebug;
	
	            
	internal DamageActionType damageActionType;
	internal string animationName;

	internal Knight owner;

    void OnDrawGizmos()
    {
        // Draws the collider bounds only when a collider exists.
        if(GetComponent<Collider>())
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
        }
    }

	void OnTriggerEnter(Collider other)
	{
		if (!other.CompareTag("Enemy") && !other.CompareTag("Breakable"))
			return;
		
		if (enableDebug)
		{
			GameDebug.Log(name + " collides with " + other.name);
		}
		
		// SendMessage runs synchronously, so the owner handles OnWeaponAttack before the target
		// receives Damage.
		if (owner != null)
		{
			owner.SendMessage("OnWeaponAttack", other.gameObject, SendMessageOptions.DontRequireReceiver);
		}
		
		GameObject hit = hitPrefab;
		
		// When the owner supplies a hit-prefab getter, its result replaces hitPrefab, and a null
		// result suppresses the effect.
		if (owner != null && owner.GetWeaponHitPrefab != null)
		{
			hit = owner.GetWeaponHitPrefab();
		}
		// Breakable targets still take damage but get no hit effect.
		if (hit && !other.CompareTag("Breakable"))
		{
			GameObject fx = ParticleManager.GetInstance().CreateFx(hit, "Attack");
			
			if (fx != null)
			{
                Vector3 fxOffset = GameHelper.GetCenterPoint(other.gameObject);
				fx.transform.position += fxOffset;
			}
		}
		
		
		
		float weaponAttackScale = GameConfig.GetInstance().WeaponAttack;
		// The damage amount comes from the global config rather than a per-weapon field, so every
		// knight weapon starts from the same value.
		DamageArgs damage = new DamageArgs(DamageType.Attack, weaponAttackScale, effect);
		
		damage.stringValue = animationName;
		damage.actionType = damageActionType;
		// Runs after the args are tagged, so the helper sees the animation name and action type.
		AttackHelper.CalculateCriticalAttack(damage);

		other.SendMessage("Damage", damage, SendMessageOptions.DontRequireReceiver);
	}
}
