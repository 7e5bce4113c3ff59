/*
 * Trigger volume that starts a tutorial step when an object tagged Player enters it. The
 * triggerType chosen in the inspector is mapped to the matching TutorialStateController method. In
 * the editor, OnDrawGizmos outlines the collider's bounds in green.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
    /// <summary>
    /// The values handled are the steps whose methods take no arguments, plus EnableInput and
    /// DisableInput. None, the QTE variants and GrilTalks have no case and only log an error.
    /// </summary>
    public TutorialStateController.State triggerType;

    void Start()
    {

    }

    /// <summary>
    /// Draws the collider's world-space bounds as a wire box; nothing is drawn without a Collider.
    /// </summary>
    void OnDrawGizmos()
    {
        if (GetComponent<Collider>() != null)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
        }
    }

    /// <summary>
    /// Runs on every entry by a Player-tagged collider, and nothing here turns the trigger off
    /// afterwards. Other objects are ignored.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
            return;
        TutorialStateController stateController = TutorialStateController.GetInstance();
                
        switch (triggerType)
        {
            case TutorialStateController.State.StartTutorial:
                stateController.StartTutorial();
                break;
            case TutorialStateController.State.HP:
                stateController.HP();
                break;
            case TutorialStateController.State.Crystal:
                stateController.Crystal();
                break;
            case TutorialStateController.State.CrystalIntroduction:
                stateController.CrystalIntroduction();
                break;
            case TutorialStateController.State.Coin:
                stateController.PickUpCoin();
                break;
            case TutorialStateController.State.Jump:
                stateController.JumpOnce();
                break;
            case TutorialStateController.State.Jump2One:
                stateController.JumpTwiceStepOne();
                break;            
            case TutorialStateController.State.AirJump:
                stateController.JumpTwice();
                break;
            case TutorialStateController.State.Skill:
                stateController.SuperSkill();
                break;
            case TutorialStateController.State.Attack:
                stateController.Attack();
                break;
            case TutorialStateController.State.Attack2:
                stateController.Attack2();
                break;
            case TutorialStateController.State.Combo:
                stateController.Combo();
                break;
            case TutorialStateController.State.Boost:
                stateController.Boost();
                break;            
            case TutorialStateController.State.Shoot:
                stateController.Shoot();
                break;
            case TutorialStateController.State.JumpAndShoot:
                stateController.JumpAndShoot();
                break;    
            case TutorialStateController.State.JumpAndShoot2:
                stateController.JumpAndShoot2();
                break;                    
            case TutorialStateController.State.EndTutorial:
                stateController.EndTutorial();
                break;
            case TutorialStateController.State.DisableInput:
                stateController.DisableInput();
                break;
            case TutorialStateController.State.EnableInput:
                stateController.EnableInput();
                break;
            default:
                GameDebug.LogError("Invalid tutorial type" + triggerType, gameObject);
                break;
        }
    }
}
