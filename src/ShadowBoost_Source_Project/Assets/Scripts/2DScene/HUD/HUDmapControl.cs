/*
 * Tracks the player's progress toward upcoming stations and a boss on the HUD. StationInSight and
 * BossInSight record the player's x as the origin and enqueue StationItem entries whose
 * distanceRange is the gap still to cover. UpdateSpritePosition moves a marker sprite across the
 * panel for the front entry, through NormalSpriteMove or, for estimated (isErrorDis) entries,
 * ErrorSpriteMove, and StationPassed dequeues it once its moved distance exceeds totalDistance.
 * LateUpdate refreshes a slider mapping the player's x between orginPos and the boss distance to
 * 0..1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HUDmapControl : MonoBehaviour
{ 
    public UISlider slider;//新的人物地图滑动条
    /// <summary>
    /// Seconds over which ErrorSpriteMove blends an estimated marker position toward the real one
    /// once the true distance is known.
    /// </summary>
    public float errorCorrectTime;
    public float errorRange;
    public GameObject destTarget;

    public string bossLevelSpriteName;
    public string normalLevelSpriteName;

    public GameObject player;

    public bool enableDebug = false;
    

    /// <summary>
    /// Marker travel width in panel units, set in Start as panel width minus sprite width minus
    /// panelOffset; 800 - 40 - 10 = 750.
    /// </summary>
    float totalDistance;
    float oldDistance;

    public UIWidget MoveSprite;
    public GameObject HPResumeAnim;
    public float panelOffset = 0;
    public UIPanel panel;
    public GameObject background;
    /// <summary>
    /// Marker's starting local position; StationPassed snaps back to it and the correction blend
    /// offsets from it.
    /// </summary>
    Vector3 MVOrigPosition;
    float stationPosition = 0;
    internal List<float> list = new List<float>();

    static HUDmapControl instance = null;


    /// <summary>
    /// Player x at the previous move step; each move method takes its delta from it and updates it,
    /// and each sighting resets it so a new range starts with zero delta.
    /// </summary>
    float playerLastPos = 0f;

    bool enableErrorCorrect = false;
    float errorCorrectTimer = 0f;

    bool correctDone = false;

    /// <summary>
    /// Slider endpoints: orginPos is the player x at the latest sighting, totalDistance1 the x
    /// passed to BossInSight.
    /// </summary>
    float orginPos = 0;
    float totalDistance1 = 0;
    internal Queue<StationItem> queue = new Queue<StationItem>();

    /// <summary>
    /// Per-station progress record: distance is the target x, distanceRange the player-x gap
    /// measured when it was set, and distanceMoved and errorMoved the marker offsets along the real
    /// and estimated scales. ErrorSpriteMove treats a distance of 0 as not yet known.
    /// </summary>
    public class StationItem
    {
        public float distance;
        public float errorRange;

        public float distanceRange;
        public float distanceMoved;
        public float errorMoved;

        public LevelConfig.LevelType levelType;

        public bool isErrorDis = false;

        public StationItem(float p_distance)
        {
            distance = p_distance;
            distanceMoved = 0f;
        }

        public StationItem()
        {
            distance = 0f;
            distanceMoved = 0f;
        }
    }

    /// <summary>
    /// Finds the scene's HUDmapControl with FindObjectOfType on first use and caches it; returns
    /// null after logging if none exists. OnDisable clears the cache so a later call searches
    /// again.
    /// </summary>
    public static HUDmapControl GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(HUDmapControl)) as HUDmapControl;
            if (!instance)
            {
                GameDebug.Log("Can not find HUDMapControl instance");
            }
        }

        return instance;
    }

    void OnDisable()
    {
        instance = null;
    }

    void Awake()
    {
		
        // MainCharacter must already exist when this component wakes; the panel stays hidden until
        // the first sighting enables it.
        player = MainCharacter.GetInstance().gameObject;
        panel.enabled = false;
    }

    // Use this for initialization
    void Start()
    {
        MVOrigPosition = MoveSprite.transform.localPosition;
        totalDistance = gameObject.GetComponent<UIPanel>().width - MoveSprite.width - panelOffset;
        if (enableDebug)
        {
            GameDebug.Log("Distance " + totalDistance);
        }
    }

    void LateUpdate()
    {
        UpdateSliderValue();
    }

    /// <summary>
    /// Resets the sprite to its origin, drops the finished entry and measures the next entry's
    /// distanceRange from the player's current x, so its run starts from here.
    /// </summary>
    void StationPassed()
    {
        StationItem firstItem = queue.Peek();
        MoveSprite.transform.localPosition = MVOrigPosition;
        queue.Dequeue();

        if (enableDebug)
        {
            GameDebug.Log("Station passed");
        }
        
        if (queue.Count > 0)
        {
            queue.Peek().distanceRange = Mathf.Abs(queue.Peek().distance - player.transform.position.x);
        }
        else if (queue.Count < 1 && firstItem.levelType != LevelConfig.LevelType.BossLevel)
        {
            if (LevelManager.GetInstance()==null)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Does nothing without a LevelManager. With an empty queue it hides the target, panel and
    /// background; otherwise it shows the target, moves the marker for the front entry (error mode
    /// only for non-boss estimated entries) and passes the station once distanceMoved exceeds
    /// totalDistance.
    /// </summary>
    void UpdateSpritePosition()
    {
        if (LevelManager.GetInstance() == null)
        {
            return;
        }

        if (queue.Count == 0)
        {
            NGUITools.SetActive(destTarget, false);
            panel.enabled = false;
            background.SetActive(false);
            return;
        }

        if (!destTarget.activeInHierarchy)
        {
            NGUITools.SetActive(destTarget, true);
        }

        if (queue.Peek().isErrorDis && queue.Peek().levelType != LevelConfig.LevelType.BossLevel)
        {
            ErrorSpriteMove();
        }
        else
        {
            NormalSpriteMove();
        }

        if (queue.Peek().distanceMoved > totalDistance)
        {
            queue.Peek().distanceMoved = 0f;
            
            StationPassed();
        }
    }

    /// <summary>
    /// An estimated front entry is corrected in place instead of enqueuing a new one. With
    /// totalDistance 750, errorMoved 375 and errorRange 40, errorDistance is 0.5*40 = 20; for
    /// distance 200 and player x 120, distanceRange is |20+200-120| = 100 and distanceMoved becomes
    /// 750*0.2 = 150.
    /// </summary>
    public void StationInSight(float distance, LevelConfig.LevelType levelType)
    {
        orginPos = player.transform.position.x;

        if (queue.Count > 0 && queue.Peek().isErrorDis)
        {
            var item = queue.Peek();

            item.distance = distance;
            enableErrorCorrect = true;

            playerLastPos = player.transform.position.x;

            float errorDistance = Mathf.Clamp01(item.errorMoved / totalDistance) * item.errorRange;

            item.distanceRange = Mathf.Abs(errorDistance + item.distance - player.transform.position.x);
            item.distanceMoved = totalDistance * Mathf.Clamp01(errorDistance / item.distanceRange);
        }
        else
        {
            var item = new StationItem(distance);
            item.levelType = levelType;
            item.distanceRange = Mathf.Abs(distance - player.transform.position.x);
            queue.Enqueue(item);

            playerLastPos = player.transform.position.x;
            if (!panel.enabled)
            {
                panel.enabled = true;
            }
        }
    }

    /// <summary>
    /// Always enqueues a new non-estimated entry and sets the slider's far end to distance; its
    /// distanceRange is signed, unlike the absolute value used in StationInSight.
    /// </summary>
    public void BossInSight(float distance, LevelConfig.LevelType levelType)
    {
        orginPos = player.transform.position.x;

        totalDistance1 = distance;

        var item = new StationItem(distance);
        item.levelType = levelType;
        item.distanceMoved = 0;
        item.distanceRange = distance - player.transform.position.x;
        item.isErrorDis = false;
        queue.Enqueue(item);

        playerLastPos = player.transform.position.x;
        if (!panel.enabled)
        {
            panel.enabled = true;
        }
        
    }

    /// <summary>
    /// Scales the player's x change to panel units by totalDistance / distanceRange: with 750 units
    /// over a 300-unit range, moving 6 shifts the marker 15. Moving backwards gives a negative
    /// shift.
    /// </summary>
    void NormalSpriteMove()
    {
        StationItem item = queue.Peek();

        float delta = player.transform.position.x - playerLastPos;
        playerLastPos = player.transform.position.x;

         float fixedDelta = totalDistance * delta / item.distanceRange;
        item.distanceMoved += fixedDelta;

        Vector3 pos = MoveSprite.transform.localPosition;
        MoveSprite.transform.localPosition = new Vector3(pos.x + fixedDelta, pos.y, pos.z);
    }

    /// <summary>
    /// While distance is 0 the marker moves on the errorRange scale only. Once a distance is set,
    /// both offsets advance and the sprite sits at Lerp(errorMoved, distanceMoved,
    /// errorCorrectTimer); Mathf.Lerp clamps t to 0..1, so the blend reaches distanceMoved after
    /// one second of timer. After errorCorrectTime seconds correctDone is set, and the next call
    /// clears isErrorDis so UpdateSpritePosition switches to NormalSpriteMove.
    /// </summary>
    void ErrorSpriteMove()
    {
        if (enableErrorCorrect)
        {
            errorCorrectTimer += Time.deltaTime;

            if (errorCorrectTimer > errorCorrectTime)
            {
                correctDone = true;
                enableErrorCorrect = false;
                errorCorrectTimer = 0;
            }
        }

        var item = queue.Peek();

        float delta = player.transform.position.x - playerLastPos;
        playerLastPos = player.transform.position.x;

        if (item.distance == 0)
        {
            float errorDelta = totalDistance * delta / item.errorRange;
            item.errorMoved += errorDelta;

            Vector3 pos = MoveSprite.transform.localPosition;
            MoveSprite.transform.localPosition = new Vector3(pos.x + errorDelta, pos.y, pos.z);
        }
        else if(!correctDone)
        {
            float errorDelta = totalDistance * delta / item.errorRange;
            float distanceDelta = totalDistance * delta / item.distanceRange;

            item.errorMoved += errorDelta;
            item.distanceMoved += distanceDelta;

            float movedDistance = Mathf.Lerp(item.errorMoved, item.distanceMoved, errorCorrectTimer);

            Vector3 pos = MVOrigPosition;
            MoveSprite.transform.localPosition = new Vector3(pos.x + movedDistance, pos.y, pos.z);
        }
        else
        {
            item.isErrorDis = false;

            GameDebug.Log("error done");
            return;
        }
    }

    /// <summary>
    /// Hides the slider once its value, still from the previous frame, has reached 1, then writes
    /// the new value; orginPos 100, boss at 600 and player at 350 give 0.5.
    /// </summary>
    void UpdateSliderValue()
    {
        if (slider.value >= 1)
        {
            slider.gameObject.SetActive(false);
        }
        else
        {
            slider.gameObject.SetActive(true);
        }
        slider.value = (player.transform.position.x - orginPos) / (totalDistance1- orginPos);
    }
}
