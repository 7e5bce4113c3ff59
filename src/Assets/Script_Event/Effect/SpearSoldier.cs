/*
 * An enemy that stays idle until StartMove switches its state machine into attacking, then
 * alternates between a throw animation and a cooldown wait while turning toward the main
 * character. OnAwake registers three states with the hierarchical state machine. OnStart resets it
 * to idle, binds the throw animator state to layer 1 and caches the character as the target. Throw
 * hides the held spear model and spawns spearCount ballistic projectiles, each with its gravity,
 * launch angle and horizontal aim offset randomly jittered. Damage is guarded by deadFlag, so only
 * the first call drops loot, spawns a wreck and destroys the enemy.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpearSoldier : BaseEnemy
{
    [Serializable]
    public class AttackData
    {
        public GameObject spearModel;
        public Transform throwPoint;
        public GameObject spearPrefab;
        public GameObject deadWreak;
        public float stopDistance;
        public float cooldown;
        /// <summary>
        /// Number of projectiles Throw creates per call; zero or less creates none but still hides
        /// the held spear.
        /// </summary>
        public int spearCount = 1;
        public float aimOffset;
        public float aimOffsetRandom;
        public float gravity;
        public float gravityRandom;
        public float throwAngle;
        public float throwAngleRandom;
    }

    public SpearSoldier.AttackData attackData;
    private GameObject target;
    protected static readonly int ThrowAnimatorState = Animator.StringToHash("Throw");

    protected override void OnAwake()
    {
        enemyType = EnemyType.Soldier;
        List<IState> states = new List<IState>();
        states.Add(new IdleState(this, hsm));
        states.Add(new AttackState(this, hsm));
        states.Add(new AttackWaitState(this, hsm));
        hsm.Init(states, "IdleState");
    }

    protected override void OnStart()
    {
        hsm.ForceChangeState("IdleState");
        animatorStateController.BindTagLayer(ThrowAnimatorState, 1);
        animator.ResetTrigger("Throw");
        animator.Play("New State", 1);
        target = MainCharacter.GetInstance().gameObject;
    }

    void Throw()
    {
        attackData.spearModel.SetActive(false);
        for (int i = 0; i < attackData.spearCount; i++)
        {
            CreateSpear();
        }
    }

    void CreateSpear()
    {
        var obj = Instantiate(attackData.spearPrefab, attackData.throwPoint.position, attackData.throwPoint.rotation) as GameObject;

        var spear = obj.GetComponent<BallisticProjectile>();
        spear.damagePoint = equipment.attack;
        // Each random range is symmetric around its base value; for example, gravity 9.8 with
        // gravityRandom 1 gives a value between 8.8 and 10.8.
        float gravity = attackData.gravity + UnityEngine.Random.Range(-attackData.gravityRandom, attackData.gravityRandom);
        float angle = attackData.throwAngle + UnityEngine.Random.Range(-attackData.throwAngleRandom, attackData.throwAngleRandom);
        float aimOffset = attackData.aimOffset + UnityEngine.Random.Range(-attackData.aimOffsetRandom, attackData.aimOffsetRandom);
        // Only x is offset, so aimOffset shifts the aim point along the world x axis relative to
        // the target.
        var point = target.transform.position + new Vector3(aimOffset, 0, 0);
        spear.Init(attackData.throwPoint.position, point, gravity, angle);
    }

    void Damage(DamageArgs args)
    {
        // Later calls return here before dropping loot or spawning a second wreck.
        if (deadFlag)
            return;

        deadFlag = true;

        if (deadDrop)
            deadDrop.Drop();

        if (attackData.deadWreak)
        {
            var dead = Instantiate(attackData.deadWreak) as GameObject;
            dead.transform.position = this.transform.position;
        }

        UpdateStatistic();
        OnDamage(args);
        PlayHurtSfx(args, false);
        Kill();
    }

    void Kill()
    {
        DestroyEnemy();
    }

    void StartMove()
    {
        // StartMove only acts once: after the first call startFlag stays set, and a dead soldier
        // never starts.
        if (startFlag || deadFlag)
            return;

        hsm.ChangeState("AttackState", true);
        startFlag = true;
    }

    bool CheckAttackRange()
    {
        // In range means the soldier's x is at least the target's x plus stopDistance; for
        // example, a target at x=2 with stopDistance 5 puts the soldier in range from x=7 upward.
        return !(target.transform.position.x + attackData.stopDistance > transform.position.x);
    }

    void AlignWithTarget()
    {
        var targetDir = (target.transform.position - transform.position);
        // Zeroing y keeps the rotation horizontal, and rotating from Vector3.left turns the
        // soldier's local -x axis toward the target.
        targetDir.y = 0;
        var angle = Quaternion.FromToRotation(Vector3.left, targetDir);
        transform.rotation = angle;
    }


    #region IdleState
    private class IdleState : State<SpearSoldier>
    {
        public IdleState(SpearSoldier owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }
    }

    #endregion

    #region AttackState

    private class AttackState : State<SpearSoldier>
    {
        public AttackState(SpearSoldier owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("Throw");
            owner.attackData.spearModel.SetActive(true);
        }

        public override void OnExit()
        {
            owner.animator.ResetTrigger("Throw");
            // The spear model is shown again on exit, so it reappears after Throw hid it, whether
            // the throw finished or was cut short.
            owner.attackData.spearModel.SetActive(true);
        }

        public override void Update()
        {
            owner.AlignWithTarget();

            // A finished throw goes straight to the cooldown; leaving range mid-throw resets the
            // animator first, below.
            if (owner.animatorStateController.CheckAnimatorStateExit(ThrowAnimatorState))
            {
                hsm.ChangeState("AttackWaitState", true);
                return;
            }

            if (!owner.CheckAttackRange())
            {
                owner.ResetAnimator();
                hsm.ChangeState("AttackWaitState", true);
            }
        }
    }
    #endregion

    #region AttackWaitState

    private class AttackWaitState : State<SpearSoldier>
    {
        private float timer;

        public AttackWaitState(SpearSoldier owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            // The timer restarts on each entry, so the cooldown is measured from the end of the
            // previous attack.
            timer = 0;
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            // Once the cooldown has passed, the state keeps waiting and turning until the target
            // is back in range.
            if (timer > owner.attackData.cooldown && owner.CheckAttackRange())
            {
                hsm.ChangeState("AttackState", true);
            }

            owner.AlignWithTarget();
        }
    }

    #endregion
}
