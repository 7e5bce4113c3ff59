/*
 * On player entry, looks up key in Localization and passes the text and princessNumber to the
 * tutorial controller's GrilTalks step. Any other triggerType is logged as an error.
 */
using UnityEngine;

public class GirlTalkTrigger : TutorialTrigger {
    public string key;
    public int princessNumber = 2;
    void OnTriggerEnter(Collider other) {
        if (!other.CompareTag("Player")) {
            return;
        }

        TutorialStateController tState = TutorialStateController.GetInstance();
        string hintString;
        switch (triggerType) {
            case TutorialStateController.State.GrilTalks:
                hintString = Localization.Get(key);
                tState.GrilTalks(hintString, princessNumber);
                break;
            default:
                GameDebug.LogError("Invalid tutorial type" + triggerType, this.gameObject);
                break;
        }
    }
}
