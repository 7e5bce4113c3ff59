/*
 * A bumper without an animator. It plays the bump effect and the BumperEx sound, and Normal
 * bumpers also launch the player along the SplineBumper jump data and play a taunt line.
 */
using UnityEngine;

public class SplineBumperEx : MonoBehaviour
{
    public enum BumperType
    {
        Normal,
        Dummy,
    }

    public BumperType bumperType;
    /// <summary>
    /// Reuses SplineBumper's jump settings, so both bumper kinds share one data shape.
    /// </summary>
    public SplineBumper.JumpData jumpData;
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

        ParticleManager.GetInstance().PlayFx(bumpFx, "GPE");

        // Do spline jump.
        if (bumperType == BumperType.Normal) {
            // As in SplineBumper, the colliding object must have a MainCharacter.
            other.gameObject.GetComponent<MainCharacter>().DoSplineJump(jumpData);

            if (AudioManager.GetInstance()) {
                // The taunt only plays on an actual launch.
                AudioManager.GetInstance().PlayTauntAudio("BumperExTaunt");
            }
        }

        if (AudioManager.GetInstance()) {
            AudioManager.GetInstance().PlayAudio("BumperEx");
        }
    }
}
