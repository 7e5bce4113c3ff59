/*
 * A flying enemy runs a three-state machine. It starts in FlyToBoss, then idles while keeping pace
 * with the player, then runs an attack sweep. The fly and attack states move it the same way: each
 * frame they sample two curves at the elapsed fraction of the duration, scale them, and add the
 * result to the entry position plus the accumulated drift of the player's speed. This keeps the
 * path in the player's frame of reference. Touching the player deals damage only while AttackState
 * is current, using the values in attackData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BabyDragon : BaseEnemy
{
    /// <summary>
    /// The curves are read over normalized time from 0 to 1, and the scales set the amplitude in
    /// world units. For example, a curve value of 0.5 with xScale 4 places the dragon 2 units along
    /// x from its path origin.
    /// </summary>
    [Serializable]
    public class FlyData
    {
        public AnimationCurve xPosition;
        public float xScale;

        public AnimationCurve yPosition;
        public float yScale;

        public float duration; // 位移时间
    }

    /// <summary>
    /// Uses the same path fields as FlyData, plus the damage values that OnTriggerEnter sends to
    /// the player during the attack.
    /// </summary>
    [Serializable]
    public class AttackData
    {
        public AnimationCurve xPosition;
        public float xScale;

        public AnimationCurve yPosition;
        public float yScale;

        public float duration; // 位移时间

        public float damagePoint;
        public DamageEffect damageEffect;
        public DamageAlgorithm damageAlgorithm;
    }

    public AttackData attackData;
    public FlyData flyData;
    /// <summary>
    /// Seconds spent in IdleState before AttackState is entered.
    /// </summary>
    public float idleTime;

    [HideInInspector]
    public Dragon parent;
    public Vector3 velocity;
    public GameObject attackBox;

    /// <summary>
    /// Transitions name states by the strings "FlyToBoss", "IdleState" and "AttackState", which
    /// match the nested class names. Keep the strings and class names aligned.
    /// </summary>
    protected override void OnAwake()
    {
        List<IState> states = new List<IState>();
        states.Add(new IdleState(this, hsm));
        states.Add(new FlyToBoss(this, hsm));
        states.Add(new AttackState(this, hsm));
        hsm.Init(states, "FlyToBoss");
    }

    private void OnTriggerEnter(Collider other)
    {
        // Damage is delivered through SendMessage("Damage"), so whichever component on the
        // player's object defines Damage handles it. DontRequireReceiver avoids an error when no
        // component does.
        if (other.CompareTag("Player") && hsm.CurrentStateName == "AttackState")
        {
            DamageArgs args = new DamageArgs(DamageType.Bullet, attackData.damagePoint, attackData.damageEffect);
            args.algorithm = attackData.damageAlgorithm;
            other.SendMessage("Damage", args, SendMessageOptions.DontRequireReceiver);
        }
    }

    void Kill()
    {
        Destroy(gameObject);
    }

    class IdleState : State<BabyDragon>
    {
        float timer;
        float idleDuration;

        public IdleState(BabyDragon owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("Idle");
            // A 180 degree turn about y makes the dragon face the opposite way along x.
            owner.transform.rotation = Quaternion.Euler(0, 180.0f, 0);
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            // Moving by the player's Speed along x each frame keeps the dragon's distance to the
            // player constant while idling.
            var playerVelocity = new Vector3(MainCharacter.GetInstance().Speed, 0, 0);
            var velocity = playerVelocity * Time.deltaTime;

            owner.transform.position += velocity;

            if (timer >= owner.idleTime)
            {
                owner.hsm.ChangeState("AttackState", true);
            }
        }
    }

    class FlyToBoss : State<BabyDragon>
    {
        float timer;
        FlyData flyData;
        Vector3 originalPos;
        Vector3 motionOffset;

        public FlyToBoss(BabyDragon owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("Fly");
            timer = 0;
            flyData = owner.flyData;
            originalPos = owner.transform.position;
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            // While the duration lasts, the position is rebuilt from scratch every frame. Once it
            // has passed, the dragon switches to IdleState.
            if (timer < owner.flyData.duration)
            {
                // 由于靠近玩家, 角色会有一个向后的运动量, 要减去这个偏移.
                Vector3 velocity = new Vector3(MainCharacter.GetInstance().Speed * Time.deltaTime, 0, 0);
                motionOffset += velocity;

                // Example: with a duration of 2 and a timer of 0.5, t is 0.25, so both curves are
                // read a quarter of the way along.
                float t = timer / flyData.duration;
                float x = flyData.xPosition.Evaluate(t) * flyData.xScale;
                float y = flyData.yPosition.Evaluate(t) * flyData.yScale;
                Vector3 offset = new Vector3(x, y, 0);

                // Assigning the position rather than adding to it stops the curve offset from
                // stacking. Only motionOffset grows from frame to frame.
                owner.transform.position = originalPos + motionOffset + offset;
            }
            else
            {
                owner.hsm.ChangeState("IdleState", true);
            }
        }
    }

    class AttackState : State<BabyDragon>
    {
        float timer;
        /// <summary>
        /// This field holds owner.attackData, and only its path fields are read here.
        /// </summary>
        AttackData flyData;
        Vector3 originalPos;
        Vector3 motionOffset;

        public AttackState(BabyDragon owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetTrigger("Fly");
            timer = 0;
            flyData = owner.attackData;
            originalPos = owner.transform.position;
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            // This uses the same motion rule as FlyToBoss. After the duration there is no branch,
            // so the dragon stays where the last frame placed it.
            if (timer < flyData.duration)
            {
                // 由于靠近玩家, 角色会有一个向后的运动量, 要减去这个偏移.
                Vector3 velocity = new Vector3(MainCharacter.GetInstance().Speed * Time.deltaTime, 0, 0);
                motionOffset += velocity;

                float t = timer / flyData.duration;
                float x = flyData.xPosition.Evaluate(t) * flyData.xScale;
                float y = flyData.yPosition.Evaluate(t) * flyData.yScale;
                Vector3 offset = new Vector3(x, y, 0);

                owner.transform.position = originalPos + motionOffset + offset;
            }
        }
    }
}
