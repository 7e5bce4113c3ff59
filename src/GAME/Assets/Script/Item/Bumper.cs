/*
 * Launches a Player-tagged collider into a jump shaped by jumpData through its MainCharacter, with
 * an optional effect and sound.
 */
using UnityEngine;

/// <summary>
/// 弹跳板: 玩家碰到时按跳跃曲线弹起
/// </summary>
public class Bumper : MonoBehaviour
{
    [System.Serializable]
    public class JumpData
    {
        public AnimationCurve xSpeed;
        public float xScale;
        public AnimationCurve ySpeed;
        public float yScale;
        public float duration;
    }

    public JumpData jumpData;
    public GameObject bumpFx;

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player")) {
            return;
        }

        // Each extra is skipped when its manager or prefab is missing; the jump itself does not
        // depend on them.
        if (bumpFx && ParticleManager.GetInstance()) {
            ParticleManager.GetInstance().PlayFx(bumpFx, "GPE");
        }

        other.gameObject.GetComponent<MainCharacter>().DoBumperJump(jumpData);

        if (AudioManager.GetInstance()) {
            AudioManager.GetInstance().PlayAudio("Bumper");
        }
    }
}
