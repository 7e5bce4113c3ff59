/*
 * A trigger volume that freezes the game and raises GlobalEvent's tutorial callback when the
 * Player-tagged collider enters. It does nothing once a "NewGuide" key exists in PlayerPrefs.
 */
using gamedef;
using UnityEngine;

public class NewGuideTrigger : MonoBehaviour
{

    public NewGuideType type = NewGuideType.Jump;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !PlayerPrefs.HasKey("NewGuide"))
        {
            if (type == NewGuideType.Attack)
            {
                // The NGUI controller increments before looking up, so setting 5 here makes step 6
                // the attack step.
                LocalMode.Instance.NewGuideID = 5;
            }

            // Gameplay stays frozen until the guided button's handler sets timeScale back to 1.
            Time.timeScale = 0;

            GlobalEvent.DispatchNewGuideCallback(type);
        }
    }

    public enum NewGuideType
    {
        Jump,
        Attack,
        Skill
    }
}
