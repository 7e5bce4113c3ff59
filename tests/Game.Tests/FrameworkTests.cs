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
    }
}
