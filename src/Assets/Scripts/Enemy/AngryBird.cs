/*
 * An enemy that flies along scripted paths and dies on its first hit. OnAwake registers ten states
 * on the inherited state machine and starts in IdleState. StartMove then picks the first active
 * state from birdType, and each state moves the transform in its Update and hands off to the next
 * state by name. Several states carry the bird right at the main character's boost speed so it
 * holds its place relative to the player, with curve offsets added on top. Touching the player
 * sends it a Damage message; being damaged drops loot and enters DeadState, which removes the
 * enemy near the end of the death animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class AngryBird : BaseEnemy
{
    /// <summary>
    /// Starting paths chosen in StartMove: Normal and Tracking go PreWaitState (only if preWaitTime
    /// &gt; 0), InScreenState, PostWaitState (only if postWaitTime &gt; 0), PrepareState, then
    /// TrackState for Tracking or MoveState otherwise. Rotation stays in RotateState. Converge goes
    /// StraightLineState, TrackState, MoveState. StraightLine goes straight to MoveState.
    /// StaiticWaitStaightLine waits in PostWaitState without moving, then goes to MoveState.
    /// </summary>
    public enum BirdType
    {
        Normal = 0,
        Rotation = 1,
        Converge = 2,
        Tracking = 3,
        StraightLine = 4,
        StaiticWaitStaightLine = 5,
    }

    [System.Serializable]
    public class InScreenData
    {
        public AnimationCurve positionX;
        public float scaleX;

        public AnimationCurve positionY;
        public float scaleY;

        public float duration;
    }

    [System.Serializable]
    public class RotationData
    {
        public AnimationCurve positionX;
        public float scaleX;
        public float startX;

        public AnimationCurve positionY;
        public float scaleY;
        public float startY;

        public float duration;
    }

    [System.Serializable]
    public class MoveData
    {
        public float movePeriod = 2;

        public bool enableY = false;

        public AnimationCurve positionY;
        public float scaleY;
    }

    [System.Serializable]
    public class ConvergeData
    {
        public float straightSpeed;
        public float straightFlyTime;

        public Vector3 trackOffset;

        public AnimationCurve positionY;
        public float scaleY;
    }

    public BirdType birdType;

    public RotationData rotationData;

    public InScreenData inScreenData;

    public ConvergeData convergeData;

    /// <summary>
    /// For Normal and Tracking birds, a preWaitTime of zero or less skips PreWaitState.
    /// postWaitTime gates PostWaitState after InScreenState in the same way.
    /// </summary>
    public float preWaitTime;
    public float postWaitTime;

    public bool useMoveData;
    public MoveData moveData;

    public GameObject boostFx;
    public GameObject deathFxPrefab;

    /// <summary>
    /// Set to the first SkinnedMeshRenderer child in OnAwake; PlayFx places death effects at its
    /// position.
    /// </summary>
    private Transform modelNode;
    protected static readonly int PrepareAnimatorState = Animator.StringToHash("Prepare");

    protected override void OnAwake()
    {
        enemyType = EnemyType.AngryBird;
        modelNode = GetComponentInChildren<SkinnedMeshRenderer>().transform;

        List<IState> stateList = new List<IState>();
        stateList.Add(new IdleState(this, hsm));
        stateList.Add(new InScreenState(this, hsm));
        stateList.Add(new PreWaitState(this, hsm));
        stateList.Add(new PostWaitState(this, hsm));
        stateList.Add(new PrepareState(this, hsm));
        stateList.Add(new MoveState(this, hsm));
        stateList.Add(new DeadState(this, hsm));
        stateList.Add(new RotateState(this, hsm));
        stateList.Add(new StraightLineState(this, hsm));
        stateList.Add(new TrackState(this, hsm));

        hsm.Init(stateList, "IdleState");
    }

    protected override void OnStart()
    {
        // Ties the Prepare and Dead animator states to layer 1. PrepareState and DeadState query
        // exactly these hashes through the same controller.
        animatorStateController.BindTagLayer(PrepareAnimatorState, 1);
        animatorStateController.BindTagLayer(DeadAnimatorState, 1);

        hsm.ForceChangeState("IdleState");
    }

    /// <summary>
    /// Only objects tagged Player are hurt, and a dying bird deals no damage. The attack value from
    /// equipment goes out through SendMessage with DontRequireReceiver, so a Player object without
    /// a Damage method is not an error.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        if (CurrentStateName == "DeadState")
        {
            return;
        }

        if (enableDebug)
        {
            GameDebug.Log(this.name + " collides with " + other.name);
        }

        //  攻击力从怪物的配置遍中读取
        DamageArgs damageArgs = new DamageArgs(DamageType.Attack, equipment.attack, DamageEffect.None, gameObject);
        other.SendMessage("Damage", damageArgs, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// One hit is enough. deadFlag is set before anything else, so any further Damage call returns
    /// at the top even before DeadState is entered.
    /// </summary>
    void Damage(DamageArgs args)
    {
        if (CurrentStateName == "DeadState" || deadFlag)
        {
            return;
        }

        deadFlag = true;

        if (deadDrop)
        {
            deadDrop.Drop();
        }

        // DeadState plays the death animation and later removes the enemy. OnDamage and the hurt
        // sound run after the state change.
        this.hsm.ChangeState("DeadState", false);

        OnDamage(args);

        this.PlayHurtSfx(args, false);
    }

    /// <summary>
    /// Does nothing once the bird is dying, leaving removal to the KillEnemy call in DeadState.
    /// </summary>
    void Kill()
    {
        if (deadFlag)
        {
            return;
        }
        this.DestroyEnemy();
    }

    void StopFx()
    {
        StopParticle(boostFx);
    }

    void PlayFx(string name)
    {
        if (name == "Death")
        {
            GameObject go = Instantiate(deathFxPrefab) as GameObject;
            // Adds to the position the prefab was instantiated with, so the prefab's own position
            // acts as an offset from the model. For example, prefab (0,1,0) and model (5,0,0) give
            // (5,1,0).
            go.transform.position += modelNode.position;
        }
    }

    /// <summary>
    /// Runs once: startFlag blocks later calls, and a dead bird never starts.
    /// </summary>
    void StartMove()
    {
        if (startFlag || deadFlag)
        {
            return;
        }

        if (this.birdType == BirdType.Rotation)
        {
            this.hsm.ChangeState("RotateState", true);
        }
        else if (this.birdType == BirdType.Converge)
        {
            this.hsm.ChangeState("StraightLineState", true);
        }
        else if (this.birdType == BirdType.StaiticWaitStaightLine)
        {
            hsm.ChangeState("PostWaitState", true);
        }
        else if (this.birdType == BirdType.StraightLine)
        {
            hsm.ChangeState("MoveState", true);
        }
        else
        {
            if (preWaitTime > 0)
            {
                hsm.ChangeState("PreWaitState", true);
            }
            else
            {
                hsm.ChangeState("InScreenState", true);
            }
        }
        startFlag = true;
    }

    /// <summary>
    /// Returns an offset, not a world position. ratio is timer divided by duration, and each curve
    /// is sampled at ratio plus its start value and then scaled. Z is always zero.
    /// </summary>
    Vector3 GetRollingPosition(float timer, RotationData rollingData)
    {
        float ratio = timer / rollingData.duration;
        float tX = rollingData.positionX.Evaluate(ratio + rollingData.startX) * rollingData.scaleX;
        float tY = rollingData.positionY.Evaluate(ratio + rollingData.startY) * rollingData.scaleY;
        Vector3 pos = new Vector3(tX, tY, 0);
        return pos;
    }

    class IdleState : State<AngryBird>
    {
        public IdleState(AngryBird owner, HierarchicalStateMachine hsm) : base(owner, hsm)
        {

        }

        public override void OnEnter()
        {
            owner.StopFx();
            owner.animator.SetInteger("Speed", 0);
        }
    }

    class StraightLineState : State<AngryBird>
    {
        float timer;
        Vector3 startPoint;
        public StraightLineState(AngryBird owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {

        }

        public override void OnEnter()
        {
            timer = 0;

            startPoint = owner.transform.position;

            owner.StopFx();
            owner.animator.SetInteger("Speed", 1);
        }

        /// <summary>
        /// x advances by straightSpeed per second, while y is set absolutely from the entry height
        /// plus the curve, so the wobble does not accumulate. After straightFlyTime the bird
        /// switches to TrackState.
        /// </summary>
        public override void Update()
        {
            timer += Time.deltaTime;
            float ratio = timer / owner.convergeData.straightFlyTime;

            float dispY = owner.convergeData.positionY.Evaluate(ratio) * owner.convergeData.scaleY;
            Vector3 dispPos = new Vector3(0, dispY, 0);

            Vector3 distMove = new Vector3(owner.convergeData.straightSpeed, 0, 0);
            Vector3 pos = owner.transform.position + distMove * Time.deltaTime;
            pos.y = startPoint.y + dispY;
            owner.transform.position = pos;

            if (timer > owner.convergeData.straightFlyTime)
            {
                this.hsm.ChangeState("TrackState", true);
            }
        }
    }

    class TrackState : State<AngryBird>
    {
        Vector3 velocity;

        public TrackState(AngryBird owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {

        }

        public override void OnEnter()
        {
            owner.animator.SetInteger("Speed", 1);
            owner.PlayParticle(owner.boostFx);
        }

        public override void Update()
        {
            // The direction is recomputed every frame toward the main character plus trackOffset,
            // so the bird homes in continuously.
            Vector3 trackDir = (MainCharacter.GetInstance().transform.position + owner.convergeData.trackOffset - owner.transform.position).normalized;

            if (owner.birdType == BirdType.Converge)
            {
                // Mathf.Abs keeps the speed positive whatever sign is configured; the direction
                // comes only from trackDir.
                velocity = Mathf.Abs(owner.convergeData.straightSpeed) * trackDir;
            }
            else
            {
                velocity = Mathf.Abs(owner.moveSpeed) * trackDir;
            }

            Vector3 speed = velocity * Time.deltaTime;
            owner.transform.position += speed;

            // Tracking ends when the horizontal gap to the main character is 2 or less, whatever
            // the vertical gap.
            if (Mathf.Abs(owner.transform.position.x - MainCharacter.GetInstance().transform.position.x) <= 2)
            {
                this.hsm.ChangeState("MoveState", true);
            }
        }
    }

    class RotateState : State<AngryBird>
    {
        float timer;
        Vector3 srcPosition;
        public RotateState(AngryBird owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0;
            srcPosition = owner.transform.position;

            owner.StopParticle(owner.boostFx);
            owner.animator.SetInteger("Speed", 0);
        }

        /// <summary>
        /// Positions are relative to where the state was entered. This state has no exit
        /// transition, so the bird keeps following the rotation curves.
        /// </summary>
        public override void Update()
        {
            timer += Time.deltaTime;
            Vector3 pos = owner.GetRollingPosition(timer, owner.rotationData);
            owner.transform.position = srcPosition + pos;
        }
    }

    class PreWaitState : State<AngryBird>
    {
        float timer;

        public PreWaitState(AngryBird owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0;
            owner.animator.SetInteger("Speed", 0);
        }

        public override void Update()
        {
            //  保持和当前主角的速度一致，但是特殊类型的enemy不受该约束
            Vector3 speed = Vector3.right * MainCharacter.GetInstance().BoostController.MoveSpeed;
            owner.transform.position += speed * Time.deltaTime;
            timer += Time.deltaTime;
            // When this state ends, InScreenState records the position reached here as its start
            // point.
            if (timer > owner.preWaitTime)
            {                
                    this.hsm.ChangeState("InScreenState", true);
            }
        }
    }

    class PostWaitState : State<AngryBird>
    {
        float timer;

        public PostWaitState(AngryBird owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            timer = 0;
            owner.animator.SetInteger("Speed", 0);
        }

        public override void Update()
        {
            // StaiticWaitStaightLine birds stay still for postWaitTime and then go to MoveState.
            // All other birds drift with the player and then go to PrepareState.
            if (owner.birdType == BirdType.StaiticWaitStaightLine)
            {
            }
            else
            {
                //  保持和当前主角的速度一致，但是特殊类型的enemy不受该约束
                Vector3 speed = Vector3.right * MainCharacter.GetInstance().BoostController.MoveSpeed;
                owner.transform.position += speed * Time.deltaTime;
            }

            timer += Time.deltaTime;
            if (timer > owner.postWaitTime)
            {
                if (owner.birdType == BirdType.StaiticWaitStaightLine)
                {
                    hsm.ChangeState("MoveState", true);
                }
                else
                {
                    this.hsm.ChangeState("PrepareState", true);
                }
            }
        }
    }

    class InScreenState : State<AngryBird>
    {
        float timer;
        Vector3 startPoint;
        public InScreenState(AngryBird owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetInteger("Speed", 1);

            timer = 0;
            startPoint = owner.transform.position;
        }

        public override void Update()
        {
            timer += Time.deltaTime;
            // Only startPoint accumulates the player's pace. The curve offsets are recomputed from
            // the ratio each frame and added on top, so they never build up.
            Vector3 speed = Vector3.right * MainCharacter.GetInstance().BoostController.MoveSpeed;
            //  begin保持和当前主角的速度一致，但是特殊类型的enemy不受该约束
            startPoint += speed * Time.deltaTime;
            float ratio = timer / owner.inScreenData.duration;
            float dispX = owner.inScreenData.positionX.Evaluate(ratio) * owner.inScreenData.scaleX;
            float dispY = owner.inScreenData.positionY.Evaluate(ratio) * owner.inScreenData.scaleY;
            Vector3 dispPos = new Vector3(dispX, dispY, 0);
            //  end
            owner.transform.position = startPoint + dispPos;

            // With postWaitTime > 0 the bird waits in PostWaitState; otherwise it goes straight to
            // PrepareState.
            if (timer > owner.inScreenData.duration)
            {
                if (owner.postWaitTime > 0)
                {
                    hsm.ChangeState("PostWaitState", true);
                }
                else
                {
                    this.hsm.ChangeState("PrepareState", true);
                }
            }
        }
    }

    class PrepareState : State<AngryBird>
    {
        public PrepareState(AngryBird owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetInteger("Speed", 0);
            owner.animator.SetTrigger("Prepare");
        }

        public override void Update()
        {
            //  保持和当前主角的速度一致，但是特殊类型的enemy不受该约束
            Vector3 speed = Vector3.right * MainCharacter.GetInstance().BoostController.MoveSpeed;
            owner.transform.position += speed * Time.deltaTime;
            // Waits for the Prepare animation to exit, and until then the bird keeps pace with the
            // player. Afterwards Tracking birds home in, and all other birds fly straight.
            if (owner.animatorStateController.CheckAnimatorStateExit(PrepareAnimatorState))
            {
                if (owner.birdType == BirdType.Tracking)
                {
                    this.hsm.ChangeState("TrackState", true);
                }
                else
                {
                    this.hsm.ChangeState("MoveState", true);
                }
            }
        }
    }

    class MoveState : State<AngryBird>
    {
        float timer;
        Vector3 startPoint;
        public MoveState(AngryBird owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetInteger("Speed", 1);
            startPoint = owner.transform.position;
        }

        public override void Update()
        {
            // Without moveData the bird moves at a constant (moveSpeed, gravitySpeed) per second;
            // for example, moveSpeed -8 moves it 8 units left per second. With moveData, x
            // accumulates on startPoint and the y curve is added as an offset.
            if (!owner.useMoveData)
            {
                Vector3 speed = new Vector3(owner.moveSpeed, owner.gravitySpeed, 0) * Time.deltaTime;
                owner.transform.position += speed;
            }
            else
            {
                timer += Time.deltaTime;
                float ratio = timer / owner.moveData.movePeriod;
                float dispY = 0;
                if (owner.moveData.enableY)
                {
                    dispY = owner.moveData.positionY.Evaluate(ratio) *
                            owner.moveData.scaleY;
                }
                Vector3 dispPos = new Vector3(0, dispY, 0);
                Vector3 speed = Vector3.zero;
                speed.x = owner.moveSpeed;
                speed *= Time.deltaTime;
                startPoint += speed;
                owner.transform.position = startPoint + dispPos;
            }
        }
    }

    class DeadState : State<AngryBird>
    {
        public DeadState(AngryBird owner, HierarchicalStateMachine hsm)
            : base(owner, hsm)
        {
        }

        public override void OnEnter()
        {
            owner.animator.SetInteger("Speed", 0);
            owner.animator.SetTrigger("Dead");
            owner.StopParticle(owner.boostFx);
        }

        public override void Update()
        {
            // Removes the enemy once the Dead animator state passes the 0.9 check in
            // CheckAnimatorStateTime.
            if (owner.animatorStateController.CheckAnimatorStateTime(DeadAnimatorState, 0.9f))
            {
                owner.KillEnemy(true);
            }
        }
    }
}
