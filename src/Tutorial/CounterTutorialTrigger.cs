/*
 * When the player enters, locks counter targets on the main character's knight and starts the
 * tutorial QTE step chosen by the inherited triggerType. The step receives this trigger's targets
 * and a hint key picked by counterResult. Only the three QTE and two JumpAndQTE states are
 * handled; any other triggerType logs an error.
 */
using UnityEngine;

public class CounterTutorialTrigger : TutorialTrigger {

    public enum CounterResult {
        Perfect,
        Normal,
    }

    public CounterResult counterResult;
    public GameObject[] targets;
    
    void OnTriggerEnter(Collider other) {
        if (!other.CompareTag("Player")) {
            return;
        }

        TutorialStateController tState = TutorialStateController.GetInstance();
        // Targets are locked before the switch, so this happens even when triggerType is invalid.
        MainCharacter.GetInstance().knight.counterController.LockTargets();
        string hintStr = GetHintName(counterResult);
        switch (triggerType) {
            case TutorialStateController.State.QTE:
                tState.QTE(targets, hintStr);
                break;
            case TutorialStateController.State.QTE2:
                tState.QTE2(targets, hintStr);
                break;
            case TutorialStateController.State.QTE3:
                tState.QTE3(targets, hintStr);
                break;
            case TutorialStateController.State.JumpAndQTE:
                tState.JumpAndQTE(targets, hintStr);
                break;
            case TutorialStateController.State.JumpAndQTE2:
                tState.JumpAndQTE2(targets, hintStr);
                break;
            default:
                GameDebug.LogError("Invalid tutorial type" + triggerType, this.gameObject);
                break;
        }
    }

    /// <summary>
    /// Perfect maps to CounterPerfect and Normal to CounterNormal; any other value cast to the enum
    /// returns an empty string.
    /// </summary>
    private string GetHintName(CounterResult hintType) {
        switch (hintType) {
            case CounterResult.Perfect:
                return "CounterPerfect";
            case CounterResult.Normal:
                return "CounterNormal";
            default:
                break;
        }
        return string.Empty;
    }
}
