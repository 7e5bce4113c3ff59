/*
 * Runs the smash struggle on the knight, root and horse animators. Each Attack press captured by
 * Update becomes an IncreaseSmashCounter message to the smash target. The state has no exit of its
 * own; EnableSmash or EnterSmashSuccessState forces the next state.
 */
using UnityEngine;

public partial class Knight
{
	private class SmashState : State<Knight>
	{
		private float timer;

		public SmashState(Knight owner, HierarchicalStateMachine hsm)
			: base(owner, hsm)
		{
		}

		public override void OnEnter()
		{
			timer = 0f;
			owner.animationController.SetTrigger("StartSmash");
			owner.mainCharacter.rootAnimator.SetTrigger("StartSmash");
			owner.mainCharacter.horseAnimator.SetTrigger("StartSmash");
			// A leftover EndSmash from an earlier smash is cleared so it does not carry into this
			// one.
			owner.animationController.ResetTrigger("EndSmash");
			owner.smashInputFlag = false;
		}

		public override void OnExit()
		{
			owner.animationController.SetTrigger("EndSmash");
		}

		public override void Update()
		{
			timer -= Time.deltaTime;
			// One message per captured press; the flag is cleared first so the same press is not
			// counted twice.
			if (owner.smashInputFlag)
			{
				owner.smashInputFlag = false;
				owner.smashTarget.SendMessage("IncreaseSmashCounter");
			}
		}
	}
}
