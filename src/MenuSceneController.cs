/*
 * Runs the menu scene's idle loop, and also starts gameplay and moves the menu camera. Update
 * advances one timer. After a random wait drawn from IdleWaitRange, StartIdleAnimation picks one
 * of three idles. Only the bird flight sets isBirdFlying, and birdFlyDuration seconds later
 * ResetBirdFly ends it. ResetBirdFly also runs at Start and on every player AvatarChanged event;
 * each time it hides both birds and draws a new wait. LoadGameLevel starts a random scene from the
 * configured start group in Endless mode, and SwitchTarget hands a node's position to the menu
 * camera.
 */
using System.Collections.Generic;
using UnityEngine;

using Weibo;

public class MenuSceneController : MonoBehaviour
{
    /// <summary>
    /// The hashes are computed once, so each flight sets its trigger by int rather than by string.
    /// </summary>
    protected static readonly int FlyAAnimatorState = Animator.StringToHash("FlyA");
    protected static readonly int FlyBAnimatorState = Animator.StringToHash("FlyB");

    public Transform[] nodes;
    public Animator birdAnimatorA;
    public Animator birdAnimatorB;
    public PlayerAvatar player;
    public float birdFlyDuration;
    public Vector2 IdleWaitRange;

    /// <summary>
    /// Seconds to wait before the next idle. It is drawn only in ResetBirdFly, so after a
    /// knight-only idle the same wait is used again until a bird flight ends.
    /// </summary>
    private float nextIdleDuration;
    private bool isBirdFlying = false;

    private float timer = 0f;
    private int nodeIndex = 0;

    private static MenuSceneController instance;
    /// <summary>
    /// Finds the component on first use and caches it. OnDisable clears the cache, so a later call
    /// searches the scene again. When no instance exists, it logs and returns null.
    /// </summary>
    public static MenuSceneController GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(MenuSceneController)) as MenuSceneController;
            if (!instance)
            {
                GameDebug.Log("Can not find MenuSceneController instance");
            }
        }
        return instance;
    }

    private void OnDisable()
    {
        instance = null;
    }

    void Start()
    {
        player.AvatarChanged += ResetBirdFly;
        ResetBirdFly();
    }

    void Update()
    {
        if (isBirdFlying)
        {
            timer += Time.deltaTime;
            if (timer >= birdFlyDuration)
            {
                ResetBirdFly();
            }
        }
        else
        {
            timer += Time.deltaTime;
            if (timer >= nextIdleDuration)
            {
                StartIdleAnimation();
            }
        }
    }

    void ResetBirdFly()
    {
        timer = 0f;
        isBirdFlying = false;

        // The float overload of Range includes both ends, so with IdleWaitRange (5, 10) the wait
        // is any value from 5 to 10 seconds.
        nextIdleDuration = UnityEngine.Random.Range(IdleWaitRange.x, IdleWaitRange.y);

        birdAnimatorA.gameObject.SetActive(false);
        birdAnimatorB.gameObject.SetActive(false);
    }

    void StartIdleAnimation()
    {
        timer = 0f;
        isBirdFlying = false;

        // The integer overload excludes its upper bound, so roll is 0, 1 or 2, and each idle is
        // picked about a third of the time.
        int roll = UnityEngine.Random.Range(0, 3);
        if (roll == 0)
            StartBirdFly();
        else if (roll == 1)
            player.knightAnimationController.SetTrigger("MenuIdleB");
        else if (roll == 2)
            player.knightAnimationController.SetTrigger("MenuIdleC");
    }

    void StartBirdFly()
    {
        isBirdFlying = true;

        birdAnimatorA.gameObject.SetActive(true);
        birdAnimatorB.gameObject.SetActive(true);
        birdAnimatorA.SetTrigger(FlyAAnimatorState);
        birdAnimatorB.SetTrigger(FlyBAnimatorState);
        player.knightAnimationController.SetTrigger("MenuIdleA");
    }

    public void LoadGameLevel()
    {
        LevelConfig levelConfig = Resources.Load<LevelConfig>("LevelConfig");
        List<string> sceneList = levelConfig.GetSceneListInGroup(levelConfig.startGroupName);
        if (sceneList == null || sceneList.Count == 0)
        {
            GameDebug.LogError("Invalid start group");
            return;
        }

        // The exclusive upper bound keeps the pick inside the list: with 3 scenes, levelIndex is
        // 0, 1 or 2.
        int levelIndex = UnityEngine.Random.Range(0, sceneList.Count);
        string sceneName = sceneList[levelIndex];

        Loader.LoadScene(sceneName);
        if (DataManager.GetInstance() != null)
            DataManager.GetInstance().currentLevelMode = LevelManager.LevelMode.Endless;
    }

    public void SwitchTarget(int index, bool snap = false)
    {
        Vector3 targetPos = nodes[index].transform.position;
        MenuSceneCameraController.GetInstance().SetTargetPosition(targetPos, snap);
    }
}
