/*
 * A shield enemy that waits in IdleState under gravity. On the first StartMove it dashes along x
 * at moveSpeed, with its dash trigger, particle and weapon collider switched on. It reports itself
 * as a counter target and ignores every hit except CounterAttack, Boost and SkillExplosion, any of
 * which kills it at once with a drop and a wreck. OnStart restores idle, turns the weapon off, and
 * gives the weapon the equipment attack value and this object as owner.
 */
using System.Collections.Generic;
using UnityEngine;

public class DashDefender : BaseEnemy
{
    public GameObject deadWreck;
    public GameObject dashFx;
    public EnemyWeapon weapon;

    CharacterController characterController;

    public override bool IsCounterTarget
    {
        get
        {
            return true;
        }
    }

    protected override void OnAwake()
    {
        enemyType = EnemyType.Defender;

        List<IState> states = new List<IState>();
        states.Add(new IdleState(this, hsm));
        states.Add(new DashState(this, hsm));
        hsm.Init(states, "IdleState");

        characterController = GetComponent<CharacterController>();
    }

    protected override void OnStart()
    {
        hsm.ForceChangeState("IdleState");

        // Runs on every Start, so a reused defender begins with a disarmed weapon and no pending
        // dash trigger, layer 1 back at "New State", and the dash particle stopped.
        EnableWeapon(false);
        weapon.damagePoint = equipment.attack;
        weapon.owner = gameObject;

        animator.ResetTrigger("Dash");

        animator.Play("New State", 1);

        StopParticle(dashFx);
    }

    /// <summary>
    /// Only the collider is toggled. The Rigidbody is woken when enabling and left alone when
    /// disabling.
    /// </summary>
    private void EnableWeapon(bool enabled)
    {
        if (enabled)
        {
            weapon.GetComponent<Collider>().enabled = true;
            weapon.GetComponent<Rigidbody>().WakeUp();

        }
        else
        {
            weapon.GetComponent<Collider>().enabled = false;
        }
    }

    void Damage(DamageArgs args)
    {
        // Any other damage type leaves the defender untouched, with no sound and no HP change.
        if (args.type != DamageType.CounterAttack && args.type != DamageType.Boost && args.type != DamageType.SkillExplosion)
        {
            return;
        }

        if (enableDebug)
        {
            GameDebug.Log(gameObject.name + " get damage: " + args.damage + ", type = " + args.type);
        }

        if (deadDrop)
        {
            deadDrop.Drop();
        }

        GameHelper.CreateWreck(deadWreck, transform.position);

        OnDamage(args);
        PlayHurtSfx(args);

        // One qualifying hit kills the defender, whatever its HP is.
        KillEnemy();
    }

    void Kill()
    {
        DestroyEnemy();
    }

    /// <summary>
    /// Only the first call starts the dash.
    /// </summary>
    void StartMove()
    {
        if (!startFlag)
        {
            hsm.ChangeState("DashState", true);
            startFlag = true;
        }
    }


    class IdleState : State<DashDefender>
    {
        public IdleState(DashDefender owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void Update()
        {
            // Only gravity acts while idle, so the defender settles onto the ground.
            Vector3 velocity = new Vector3(0, owner.gravitySpeed, 0) * Time.deltaTime;
            owner.characterController.Move(velocity);
        }
    }

    class DashState : State<DashDefender>
    {

        public DashState(DashDefender owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            // The animation, the particle and the armed weapon all start together on entry, so the
            // weapon can hit only while dashing.
            owner.animator.SetTrigger("Dash");
            owner.PlayParticle(owner.dashFx);
            owner.EnableWeapon(true);
        }

        public override void Update()
        {
            float speed = owner.moveSpeed;
            Vector3 velocity = new Vector3(speed, owner.gravitySpeed, 0) * Time.deltaTime;
            owner.characterController.Move(velocity);
        }
    }
}
