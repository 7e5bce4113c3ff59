/*
 * Holds at most one pet under petNode and makes it hover near a goal position taken from one of
 * four anchor nodes. Each frame, the target position is the goal plus a Perlin-noise direction
 * scaled by range, and petNode eases toward it. AddPet parents the pet, copies enableAttack and
 * resets the hover position to Default. ChangeState passes state names through to the pet, and
 * RemovePet destroys it.
 */
using UnityEngine;

public class PetController : MonoBehaviour
{
    public enum HoverPosition
    {
        Default,
        Jump,
        Boost,
        Hurt
    }

    public Transform defaultNode;
    public Transform jumpNode;
    public Transform boostNode;
    public Transform hurtNode;
    public Transform petNode;

    public float moveSpringiness = 0.2f;
    public float timeScale = 0.1f;
    public Vector2 range = Vector2.one;

    public bool enableAttack;

    private Vector3 goalPosition;
    private Vector3 targetPosition;

    private BasePet currentPet;
    public BasePet CurrentPet
    {
        get { return currentPet; }
    }

    private void Awake()
    {
        SetHoverPosition(HoverPosition.Default);
    }

    private void Update()
    {
        if (currentPet == null)
        {
            return;
        }

        UpdateTargetPosition();
        // The Lerp factor depends on frame time: 0.2 × 0.016 ≈ 0.0032 at 60 fps, so the pet drifts
        // slowly toward a target that keeps moving.
        petNode.localPosition = Vector3.Lerp(petNode.localPosition, targetPosition, moveSpringiness * Time.deltaTime);
    }

    private void UpdateTargetPosition()
    {
        float x = Mathf.PerlinNoise(Time.time * timeScale, 0);
        float y = Mathf.PerlinNoise(0, Time.time * timeScale);
        // Subtracting 0.5 centers each noise sample on zero. Normalizing gives the offset unit
        // length, so the pet circles the goal rather than wandering within it. If both samples are
        // almost exactly 0.5, the vector becomes zero and the target is the goal itself.
        Vector2 normalRange = new Vector2(x - 0.5f, y - 0.5f);
        normalRange.Normalize();

        // The Vector2 becomes a Vector3 with z = 0 and is scaled per axis. With range (1, 1), the
        // offset lies on a unit circle in local x/y.
        Vector3 range = Vector3.Scale(normalRange, this.range);
        targetPosition = goalPosition + range;
    }

    public void SetHoverPosition(HoverPosition positionType)
    {
        switch (positionType)
        {
            case HoverPosition.Default:
                goalPosition = defaultNode.localPosition;
                break;
            case HoverPosition.Jump:
                goalPosition = jumpNode.localPosition;
                break;
            case HoverPosition.Boost:
                goalPosition = boostNode.localPosition;
                break;
            case HoverPosition.Hurt:
                goalPosition = hurtNode.localPosition;
                break;
            default:
                break;
        }
        UpdateTargetPosition();
    }

    public void ChangeState(string name)
    {
        if (currentPet == null)
        {
            return;
        }
        currentPet.ChangeState(name);
    }

    public void AddPet(GameObject pet)
    {
        if (pet == null)
        {
            return;
        }

        if (currentPet != null)
        {
            // A second pet is rejected, so callers must RemovePet first, as PetManager.ChangePet
            // does.
            Debug.LogError("Only support one pet");
            return;
        }
        // The object must carry a BasePet component; the next line dereferences it.
        currentPet = pet.GetComponent<BasePet>();
        currentPet.owner = this;
        currentPet.transform.parent = petNode;
        currentPet.transform.localPosition = Vector3.zero;
        currentPet.transform.localRotation = Quaternion.identity;
        // The flag is copied once. Changing enableAttack later does not reach a pet that is
        // already attached.
        currentPet.enableAttack = enableAttack;
        SetHoverPosition(HoverPosition.Default);
    }

    public void RemovePet()
    {
        if (currentPet == null)
        {
            return;
        }
        // Destroy takes effect at the end of the frame, but currentPet is cleared at once, so
        // Update and ChangeState stop using the pet right away.
        Destroy(currentPet.gameObject);
        currentPet = null;
    }
}
