/*
 * A single-effect skill. StartSkill spawns the fx under this object and starts camera motion, the
 * hint, the SkillScreen effect and slow motion. Update enables the attack box once attackStartTime
 * has passed and asks the owner to stop after duration. StopSkill destroys the fx and turns the
 * rest off, apart from slow motion.
 */
using UnityEngine;

public class SummonSkill : BaseSkill 
{
	public ContinuousAttack attackBox;
	public GameObject fxPrefab;
	public float attackStartTime;
	
	private bool attackFlag;
	private bool started = false;	
	private float timer;
	private GameObject fxInstance;
	private Vector3 startPosition;
	
	void Start()
	{
		DisableWeaponCollider();
		// Damage is read from GameConfig when asked for, not fixed at Start.
		attackBox.getDamagePoint = () => { return GameConfig.GetInstance().SkillDamage; };
    }
	
	void Update() 
	{
		if (!started)
		{
			return ;
		}
		
		timer += Time.deltaTime;
		
		// attackFlag makes the box turn on only once per start.
		if (!attackFlag && timer > attackStartTime)
		{
			attackFlag = true;
			EnableWeaponCollider();
		}
		
		if (timer > duration)
		{
			owner.StopSkill();
		}

		// The fx follows this object's x and z but stays at the height where it was spawned.
		Vector3 newPosition = transform.position;
		newPosition.y = startPosition.y;
		fxInstance.transform.position = newPosition;
	}
	
	public override void StartSkill()
	{
		// Removes the fx left over from an earlier run before a new one is created.
		if (fxInstance)
		{
			Destroy(fxInstance);
		}
		
		// Create fx instance
		GameObject go = Instantiate(fxPrefab) as GameObject;
		go.transform.position += transform.position;
		go.transform.parent = transform;
		startPosition = go.transform.position;		
		fxInstance = go;
		
		started = true;
		attackFlag = false;
		timer = 0;
		
		CameraController.GetInstance().motionCameraEffect.Play(cameraMotion);
		
		if (HintGUI.GetInstance() != null)
		{
			HintGUI.GetInstance().EnableHint("S_Skill", true);
		}
		
		ScreenEffectManager.GetInstance().StartEffect("SkillScreen");
		
		if (timeController)
		{
			timeController.StartSlowdown();
		}
	}
	
	public override void StopSkill()
	{
		started = false;
		timer = 0;
		
		Destroy(fxInstance);

		DisableWeaponCollider();

		CameraController.GetInstance().motionCameraEffect.Stop(cameraMotion);

		if (HintGUI.GetInstance() != null)
		{
			HintGUI.GetInstance().EnableHint("S_Skill", false);
		}

		ScreenEffectManager.GetInstance().StopEffect("SkillScreen");
	}
	
	public void EnableWeaponCollider()
	{
		attackBox.gameObject.SetActive(true);
	}
	
	public void DisableWeaponCollider()
	{
		attackBox.gameObject.SetActive(false);
	}
}
