/*
 * Holds a story content state and a story level index for a trigger zone, and draws its collider
 * as a green wire box in the Scene view.
 */
using UnityEngine;

public class StorySceneTrigger : MonoBehaviour {

    public StoryContentControl.ContentState stateType; // 剧情状态更改类型

    [Tooltip("Modified it in test mode")]
    public int levelIndex; // 剧情关卡编号

    private void OnDrawGizmos() {
        if (GetComponent<Collider>() != null){
            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
        }
    }

    private void OnTriggerEnter(Collider other) {
    }

}
