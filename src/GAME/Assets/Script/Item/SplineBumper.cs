/*
 * A bumper that reacts to the player. It plays the bump effect, fires the Bounce animation trigger
 * and plays the Bumper sound. Only Normal bumpers also launch the player along jumpData's spline.
 */
using UnityEngine;

public class SplineBumper : MonoBehaviour
{
    public enum BumperType
    {
        /// <summary>
        /// Dummy bumpers play the animation and sound but do not launch.
        /// </summary>
        Normal,
        Dummy,
    }

    [System.Serializable]
    public class JumpData
    {
        public CurvySpline spline;
        public bool cameraTrack;
        /// <summary>
        /// Stored with the jump data and passed on unchanged to DoSplineJump.
        /// </summary>
        public float trackSpringiness = 10;
        public bool snapToStartPoint;
        public bool boltMode;
    }

    public BumperType bumperType;
    public JumpData jumpData;
    public Animator animator;
    public GameObject bumpFx;
    public bool enableDebug;

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player")) {
            return;
        }

        if (enableDebug) {
            GameDebug.Log(name + " collides with " + other.name);
        }

        // Plays even for Dummy bumpers.
        ParticleManager.GetInstance().PlayFx(bumpFx, "GPE");

        // Change animation
        animator.SetTrigger("Bounce");

        // Do spline jump.
        if (bumperType == BumperType.Normal) {
            // The colliding object must carry a MainCharacter, because the GetComponent result is
            // used without a check.
            other.gameObject.GetComponent<MainCharacter>().DoSplineJump(jumpData);
        }

        if (AudioManager.GetInstance()) {
            AudioManager.GetInstance().PlayAudio("Bumper");
        }
    }
}
