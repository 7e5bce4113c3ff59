/*
 * A combat pet that cycles Idle → AttackWait → Attack → Idle. Idle waits attackCooldown seconds,
 * unless the pet is in the pet house. AttackWait checks for targets each frame while enableAttack
 * is set and records the nearest one's position. Attack fires the Attack trigger and returns to
 * Idle once the Attack-tagged animator state exits. Shoot rebuilds the target list when it fires
 * and aims at the position AttackWait recorded if no targets remain. targetList and pendingList
 * are shared scratch lists that are cleared after each use.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyingPet : BasePet
{
    public Vector3 aimOffset;
    public float attackCooldown = 1f;
    public float idleDuration = 30f;
    public float projectileSpeed = 10f;
	
    public Transform shootPoint;

    public TargetTracker tracker;
    public GameObject shootFx;
    public GameObject projectilePrefab;
    
    public bool isInPetHouse;

    private Vector3 lastTargetPosition;
    /// <summary>
    /// Reused by Shoot and AttackWaitState. Both clear targetList before and after use, so no
    /// target carries over between frames.
    /// </summary>
    private List<GameObject> targetList = new List<GameObject>();
    private List<GameObject> pendingList = new List<GameObject>();

    protected static readonly int AttackAnimatorState = Animator.StringToHash("Attack");

    protected override void OnAwake()
    {
        List<IState> states = new List<IState>();
        states.Add(new IdleState(this, hsm));
        states.Add(new AttackState(this, hsm));
        states.Add(new AttackWaitState(this, hsm));
        states.Add(new WalkState(this, hsm));

        hsm.Init(states, "IdleState");
    }

    protected override void OnStart()
    {
        animatorStateController.BindTagLayer(AttackAnimatorState, 1);
    }

    private void PlayFx(string name)
    {
        if (name == "ShootFx")
        {
            GameHelper.PlayFx(shootFx);
        }
    }

    /// <summary>
    /// Removes targets whose BaseEnemy is a BombSoldier or that are not tagged Enemy. Removal waits
    /// until the loop ends because changing a list during foreach throws. A target that fails both
    /// tests is queued twice; the second Remove finds nothing and returns false.
    /// </summary>
    private void FilterTargets(List<GameObject> targets)
    {
        foreach (var target in targets)
        {
            // GetComponent can yield null, and `null is BombSoldier` is false, so a target without
            // BaseEnemy is kept only if it is tagged Enemy.
            var enemy = target.GetComponent<BaseEnemy>();
            if (enemy is BombSoldier)
            {
                pendingList.Add(target);
            }
            if (!target.CompareTag("Enemy"))
            {
                pendingList.Add(target);
            }
        }

        foreach (var target in pendingList)
        {
            targets.Remove(target);
        }
        pendingList.Clear();
    }

    private void Shoot()
    {
        targetList.Clear();
        targetList.AddRange(tracker.GetTargetList());
        MainCharacter.GetInstance().blockNodeController.FillTargetList(targetList);
        FilterTargets(targetList);
        if (targetList.Count > 0)
        {
            GameObject target = GameHelper.FindNearest(transform.position, targetList);
            Vector3 targetPosition = target.transform.position + aimOffset;
            CreateProjectile(targetPosition);
            if (enableDebug)
            {
                GameDebug.Log("Shoot target ", target);
            }
        }
        else
        {
            // If no target remains, the shot goes to the position AttackWaitState stored when it
            // chose to attack, plus the same aimOffset.
            Vector3 targetPosition = lastTargetPosition + aimOffset;
            CreateProjectile(targetPosition);
            if (enableDebug)
            {
                GameDebug.Log("No target, use target position " + targetPosition);
            }
        }
        targetList.Clear();
    }

    private void CreateProjectile(Vector3 targetPosition)
    {
        // The direction runs from the pet's own position, not from shootPoint. Bullet speed is
        // projectileSpeed along it; for example, 10 gives 10 units per second in that direction.
        Vector3 velocity = (targetPosition - transform.position).normalized;
        // Turns the prefab's +X axis to face the target direction, so the projectile's right axis
        // points along its flight.
        Quaternion rotation = Quaternion.FromToRotation(Vector3.right, velocity);
        GameObject projectile = Instantiate(projectilePrefab, shootPoint.transform.position, rotation) as GameObject;
        Bullet bullet = projectile.GetComponent<Bullet>();
        bullet.velocity = velocity * projectileSpeed;
        // Damage is read from the config on every shot, so config changes affect later
        // projectiles.
        bullet.damagePoint = GameConfig.GetInstance().GetFloatParameter(GameSettingItem.PetAttack);
    }

    private class WalkState : State<FlyingPet>
    {
        public WalkState(FlyingPet owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            owner.animator.SetInteger("Speed", 0);
        }
    }

    private class IdleState : State<FlyingPet>
    {
        private float timer;

        public IdleState(FlyingPet owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0;
            // In the pet house the Speed parameter is left alone, and the Update check below keeps
            // the pet in idle.
            if (!owner.isInPetHouse)
            {
                owner.animator.SetInteger("Speed", 1);
            }
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            // With attackCooldown 1, the move to AttackWait happens on the first frame after more
            // than one second in idle.
            if (!owner.isInPetHouse && timer > owner.attackCooldown)
            {
                hsm.ChangeState("AttackWaitState", true);
            }
        }
    }

    private class AttackWaitState : State<FlyingPet>
    {
        private float timer;

        public AttackWaitState(FlyingPet owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            timer = 0;
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            // Every idleDuration seconds (30 by default) spent waiting, the Happy trigger plays
            // and the timer restarts; this happens whether or not a target is found.
            if (timer > owner.idleDuration)
            {
                owner.animator.SetTrigger("Happy");
                timer = 0;
            }

            // The value is copied from PetController when the pet is attached. While it stays
            // false, the pet never leaves this state on its own.
            if (owner.enableAttack)
            {
                owner.targetList.Clear();
                MainCharacter.GetInstance().blockNodeController.FillTargetList(owner.targetList);
                owner.targetList.AddRange(owner.tracker.GetTargetList());
                owner.FilterTargets(owner.targetList);
                if (owner.targetList.Count > 0)
                {
                    GameObject target = GameHelper.FindNearest(owner.transform.position, owner.targetList);
                    // The raw target position is stored here; aimOffset is added later in Shoot.
                    owner.lastTargetPosition = target.transform.position;
                    hsm.ChangeState("AttackState", true);
                }
                owner.targetList.Clear();
            }
        }
    }

    private class AttackState : State<FlyingPet>
    {
        public AttackState(FlyingPet owner, HierarchicalStateMachine hsm) : base(owner, hsm) { }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("Attack");
            if (AudioManager.GetInstance())
            {
                AudioManager.GetInstance().PlayAudio("PetAttack", null);
            }
        }

        public override void Update()
        {
            // Returns to idle after the Attack-tagged animator state ends, which starts the
            // cooldown again.
            if (owner.animatorStateController.CheckAnimatorStateExit(FlyingPet.AttackAnimatorState))
            {
                hsm.ChangeState("IdleState", true);
            }
        }
    }
}
