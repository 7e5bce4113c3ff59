using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FrameworkTests
    {
        // A cute pet runs on the hierarchical state machine: a requested state is entered on the pet's next
        // frame, asking again for the state it is in changes nothing, and leaving a state runs its exit.
        [Fact]
        public void CutePetChangesStateOnItsNextFrame()
        {
            Loop.Reset();
            var go = new GameObject("Pet");
            go.SetActive(false);
            var pet = go.AddComponent<CutePet>();
            pet.animator = go.AddComponent<Animator>();
            pet.animatorStateController = go.AddComponent<AnimatorStateController>();
            pet.animatorStateController.animator = pet.animator;
            pet.emotion = go.AddComponent<EmotionController>();
            var face = new GameObject("Face").AddComponent<Animator>();
            pet.emotion.animator = face;
            go.SetActive(true);
            Loop.Frame(0.02f);
            Assert.True(face.GetBool("Idle"));

            pet.ChangeState("ChargeState");
            Assert.False(face.GetBool("Angry"));
            Loop.Frame(0.02f);
            Assert.True(face.GetBool("Angry"));

            face.ResetTrigger("Angry");
            pet.ChangeState("ChargeState");
            Loop.Frame(0.02f);
            Assert.False(face.GetBool("Angry"));

            pet.ChangeState("IdleState");
            Loop.Frame(0.02f);
            Assert.True(face.GetBool("Idle"));
            Assert.False(face.GetBool("Howl"));
        }
    

        // The start button listens to the menus through EventManager: each event turns its card on the next frame,
        // and once the button is destroyed its handlers are gone.
        [Fact]
        public void StartGameButtonTurnsItsCardOnMenuEvents()
        {
            Loop.Reset();
            var go = new GameObject("StartGameButton");
            go.SetActive(false);
            var card = go.AddComponent<RotateCard>();
            card.face = new GameObject("Face");
            card.back = new GameObject("Back");
            var button = go.AddComponent<StartGameButton>();
            button.rotateCard = card;
            button.showHideHelper = go.AddComponent<TweenPlayHelper>();
            go.SetActive(true);

            EventManager.InvokeEventDelegate("START_BUTTON_SHOPMENU_SHOW", null);
            Loop.Frame(0.02f);
            Loop.Frame(0.02f);
            Assert.True(card.back.activeSelf);
            Assert.False(card.face.activeSelf);

            EventManager.InvokeEventDelegate("START_BUTTON_MAINMENU_SHOW");
            Loop.Frame(0.02f);
            Loop.Frame(0.02f);
            Assert.True(card.face.activeSelf);

            Object.Destroy(go);
            Loop.Frame(0.02f);
            EventManager.InvokeEventDelegate("START_BUTTON_SHOPMENU_SHOW", null);
            Loop.Frame(0.02f);
            Loop.Frame(0.02f);
            Assert.True(card.face.activeSelf);
        }
    }
}
