/*
 * A walking enemy that stays still under gravity until StartMove switches it to MoveState, after
 * which it walks along x at moveSpeed. Touching the player or receiving any Damage message makes
 * it explode once. deadFlag blocks repeats; Explode spawns the drop, a wreck and a bomb that
 * carries equipment.attack as its damage; KillEnemy then scores the kill and returns the object to
 * the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class BombSoldier : BaseEnemy
{
    public bool keepIdle;

    public GameObject wreckPrefab;
    public GameObject bombPrefab;

    CharacterController characterController;

    protected override void OnAwake()
    {
        // Set before the states are built. Soldier counts as a ground enemy and is recorded under
        // the Soldier type.
        enemyType = EnemyType.Soldier;

        List<IState> states = new List<IState>();
        states.Add(new IdleState(this, hsm));
        states.Add(new MoveState(this, hsm));
        hsm.Init(states, "IdleState");

        characterController = GetComponent<CharacterController>();
    }

    protected override void OnStart()
    {
        if (GameData.GetInstance())
        {
            GameData.GetInstance().HintInfor = HintController.HintType.Bomb_Soilder;
        }
        // Forcing IdleState on every Start puts a reused soldier back to idle.
        hsm.ForceChangeState("IdleState");
    }

    void OnTriggerEnter(Collider other)
    {
        // Only the first player contact counts. After the flag is set, further contacts and hits
        // are ignored.
        if (deadFlag || !other.CompareTag("Player"))
        {
            return;
        }

        if (enableDebug)
        {
            GameDebug.Log(name + " collides with " + other.name);
        }

        // This path does not call OnDamage, so damageArgs keeps whatever value it already had when
        // KillEnemy reads it.
        deadFlag = true;
        Explode();
        KillEnemy();
    }

    void Damage(DamageArgs args)
    {
        if (deadFlag)
        {
            return;
        }

        // The flag is set before the explosion, so any hit or contact arriving later returns at
        // the top.
        deadFlag = true;

        if (enableDebug)
        {
            GameDebug.Log(gameObject.name + " get damage: " + args.damage + ", type = " + args.type);
        }

        Explode();

        OnDamage(args);
        PlayHurtSfx(args);

        KillEnemy();
    }

    void Explode()
    {
        if (deadDrop)
        {
            deadDrop.Drop();
        }

        GameObject explosionWreck = GameObject.Instantiate(wreckPrefab) as GameObject;
        // Adding the soldier's position keeps each prefab's own authored position as an offset
        // from the soldier.
        explosionWreck.transform.position += transform.position;


        GameObject bomb = GameObject.Instantiate(bombPrefab) as GameObject;
        bomb.transform.position += transform.position;
        bomb.GetComponent<ExplosionController>().damagePoint = equipment.attack;

        if (AudioManager.GetInstance())
        {
            AudioManager.GetInstance().PlayAudio("SoldierBomb", null);
        }
    }

    void Kill()
    {
        DestroyEnemy();
    }

    /// <summary>
    /// Only the first call has any effect. With keepIdle set, that call marks the soldier as
    /// started but leaves it in IdleState.
    /// </summary>
    void StartMove()
    {
        if (!startFlag)
        {
            if (!keepIdle)
            {
                hsm.ChangeState("MoveState", true);
            }
            startFlag = true;
        }
    }

    class IdleState : State<BombSoldier>
    {
        public IdleState(BombSoldier owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetInteger("Speed", 0);
        }

        public override void Update()
        {
            // Only gravity is applied, through the CharacterController, so the soldier keeps
            // falling onto the ground without moving sideways.
            Vector3 velocity = new Vector3(0, owner.gravitySpeed, 0) * Time.deltaTime;
            owner.characterController.Move(velocity);
        }
    }

    class MoveState : State<BombSoldier>
    {
        public MoveState(BombSoldier owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetInteger("Speed", 1);
        }

        public override void Update()
        {
            // The sign of moveSpeed sets the walking direction along x.
            float speed = owner.moveSpeed;
            Vector3 velocity = new Vector3(speed, owner.gravitySpeed, 0) * Time.deltaTime;
            owner.characterController.Move(velocity);
        }
    }
}
