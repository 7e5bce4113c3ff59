using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FrameworkTests
    {
        // A cute pet runs on the hierarchical state machine: its first state is entered on the first frame, a requested
        // state is entered on the pet's next frame, and asking for the state it is already in does not enter it again.
        [Fact]
        public void CutePetChangesStateOnItsNextFrame()
        {
            Loop.Reset();
            var go = new GameObject("Pet");
            // Inactive while wired, so the pet wakes with its animator, controller and emotion
            // set.
            go.SetActive(false);
            var pet = go.AddComponent<CutePet>();
            pet.animator = go.AddComponent<Animator>();
            pet.animatorStateController = go.AddComponent<AnimatorStateController>();
            pet.animatorStateController.animator = pet.animator;
            pet.emotion = go.AddComponent<EmotionController>();
            pet.emotion.animator = new GameObject("Face").AddComponent<Animator>();
            go.SetActive(true);
            Loop.Frame(0.02f);
            Assert.True(pet.animator.GetCurrentAnimatorStateInfo(0).IsName("Fly"));

            // Other marks the animator, so any re-entry of a state that plays Fly would show.
            pet.animator.Play("Other");
            // The pet is already in IdleState; Other still showing proves it is not entered again.
            pet.ChangeState("IdleState");
            Loop.Frame(0.02f);
            Assert.True(pet.animator.GetCurrentAnimatorStateInfo(0).IsName("Other"));

            pet.ChangeState("ChargeState");
            Loop.Frame(0.02f);
            // Asked before the frame, so the animator still shows Other until the pet's next
            // frame.
            pet.ChangeState("IdleState");
            Assert.True(pet.animator.GetCurrentAnimatorStateInfo(0).IsName("Other"));
            Loop.Frame(0.02f);
            Assert.True(pet.animator.GetCurrentAnimatorStateInfo(0).IsName("Fly"));
        }

        // The start button listens to the menus through EventManager: each event turns its card on the next frame,
        // and once the button is destroyed its handlers are gone.
        [Fact]
        public void StartGameButtonTurnsItsCardOnMenuEvents()
        {
            Loop.Reset();
            var go = new GameObject("StartGameButton");
            // Inactive while wired, so the button wakes with its card and helper set.
            go.SetActive(false);
            var card = go.AddComponent<RotateCard>();
            card.face = new GameObject("Face");
            card.back = new GameObject("Back");
            var button = go.AddComponent<StartGameButton>();
            button.rotateCard = card;
            button.showHideHelper = go.AddComponent<TweenPlayHelper>();
            go.SetActive(true);

            // Two frames let the turn land before the faces are read.
            EventManager.InvokeEventDelegate("START_BUTTON_SHOPMENU_SHOW", null);
            Loop.Frame(0.02f);
            Loop.Frame(0.02f);
            Assert.True(card.back.activeSelf);
            Assert.False(card.face.activeSelf);

            EventManager.InvokeEventDelegate("START_BUTTON_MAINMENU_SHOW");
            Loop.Frame(0.02f);
            Loop.Frame(0.02f);
            Assert.True(card.face.activeSelf);

            // Destroy takes effect at the end of the frame, so a frame passes before the event is
            // sent again.
            Object.Destroy(go);
            Loop.Frame(0.02f);
            EventManager.InvokeEventDelegate("START_BUTTON_SHOPMENU_SHOW", null);
            Loop.Frame(0.02f);
            Loop.Frame(0.02f);
            // Still face up: the destroyed button's handlers no longer turn the card.
            Assert.True(card.face.activeSelf);
        }
    }
}
