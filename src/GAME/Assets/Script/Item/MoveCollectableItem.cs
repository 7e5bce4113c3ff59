/*
 * Moves a collectable item. An optional start burst travels along a random direction and
 * decelerates to rest over randomMoveDuration. After that the item drifts sideways at
 * horizontalSpeed while bobbing up and down along curve. Ground contact pushes the bob phase and
 * lifts the base position. After maxLifeTime unscaled seconds the item destroys itself, and Kill
 * returns it to the DropManager pool.
 */
using UnityEngine;

public class MoveCollectableItem : MonoBehaviour
{
    public float horizontalSpeed;
    public AnimationCurve curve;
    public float scale;

    public float randomY;
    public float randomX;
    public float randomMoveDuration = 0.5f;
    public float acceleration = 0.1f;
    public bool enableRandomStart;
    public bool randomScale;
    public bool enableRandomX;
    public float maxLifeTime = 100f;

    private float timer = 0;
    private float randomTimer = 0;
    /// <summary>
    /// The anchor the bob is measured from. Init, the end of the burst and ground contact all move
    /// it.
    /// </summary>
    private Vector3 originalPos;
    /// <summary>
    /// Set by StartMove. While false, the burst blocks the bob movement.
    /// </summary>
    private bool startFlag;
    private bool randomStartMove=false;
    private bool positive=true;
    /// <summary>
    /// The burst offset chosen by Init, with x and y only.
    /// </summary>
    private Vector3 moveRange;
    private float velecity;
    private Vector3 direction;
    private float screenY;
    private float lifeTimer;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        originalPos = transform.position;

        if (enableRandomStart) {
            float yRange; float xRange;

            if (enableRandomX)
            {
                // With random X enabled, the height is fixed and the sideways distance is random
                // from 1 to randomX. Otherwise the height is random and the sideways distance is
                // fixed.
                yRange = randomY;
                xRange = UnityEngine.Random.Range(1, randomX);
            }
            else
            {
                yRange = UnityEngine.Random.Range(0, randomY);
                xRange = randomX;
            }

            moveRange = new Vector3(xRange, yRange, 0);

            direction = Vector3.Normalize(moveRange);
            float length = Vector3.Magnitude(moveRange);

            // Picks a constant deceleration that ends at zero speed after exactly the burst
            // length. Example: length 2 and duration 0.5 give acceleration 16 and a start speed of
            // 8. Over 0.5 s it covers 8×0.5 − 0.5×16×0.25, which is 2.
            acceleration = 2*length / (randomMoveDuration * randomMoveDuration);
            velecity = length / randomMoveDuration + 0.5f * acceleration * randomMoveDuration;

            randomStartMove = true;
            randomTimer = 0f;
        }

        // Resets the position to the anchor captured above, so Init can restart the motion.
        transform.position = originalPos;
    }

    void LateUpdate()
    {
        // Unscaled time, so the lifetime runs out even when timeScale is 0.
        lifeTimer += Time.unscaledDeltaTime;
        if (lifeTimer>maxLifeTime)
        {
            
            lifeTimer = 0f;
            // Destroy takes effect at the end of the frame, so the movement below still runs this
            // frame.
            Destroy(gameObject);

        }
        
        StartSmoothMove(moveRange);
        
        // During the burst the bob is skipped unless StartMove has been called.
        if (!startFlag) {
            if (randomStartMove) {
                return;
            }
        }

        Move();
    }

    void StartMove()
    {
        startFlag = true;
    }

    void Move()
    {       

        float y = 0f;
        timer += Time.deltaTime;
        if (positive)
        {
           // The curve is sampled over 0 to 1 seconds and flipped in sign on each other pass,
           // which gives an up-then-down bob.
           y = curve.Evaluate(timer)* scale;
        }
        else
        {
            y = -curve.Evaluate(timer) * scale;
        }

        float x = horizontalSpeed*Time.deltaTime;
        // Adding the current sideways offset makes x grow by horizontalSpeed per second without
        // drifting.
        x += transform.position.x - originalPos.x;
        Vector3 moveRange = new Vector3(x, y, 0.0f);

        transform.position = originalPos + moveRange;

        // After one second the phase restarts with the opposite sign.
        if(timer>1)
        {
            positive = !positive;
            timer = 0;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Ground")) {
            return;
        }

        // Mirrors the phase about 0.5 when it is below 0.5. Example: 0.2 becomes 0.8. At 0.5 or
        // above it is unchanged.
        timer = timer + Mathf.Max(0, 1 - 2 * timer);

        // Raises the anchor 0.1 units on each ground contact.
        originalPos = originalPos + new Vector3(0, 0.1f, 0 );
    }

    void StartSmoothMove(Vector3 moveRange)
    {
        if (!randomStartMove) {
            return;
        }

        randomTimer += Time.deltaTime;
        // The speed falls linearly each frame, and the position follows as speed times time along
        // the fixed direction.
        velecity -= acceleration * Time.deltaTime;

        Vector3 change = direction * velecity * Time.deltaTime;
        transform.position += change;

        if (randomTimer > randomMoveDuration) {
            randomTimer = 0f;
            randomStartMove = false;
            // The bob starts from where the burst ended.
            originalPos = transform.position;
        }
    }

    void Kill()
    {
        DropManager.GetInstance().FreeObject(gameObject);
    }
}
