/*
 * Plays a two-panel dialogue for a level. UpdateView loads a localized string, splits it into
 * alternating speaker sprite names and lines, and starts the first line in the player or monster
 * panel. Update drives a small state machine on unscaled time, so it runs even when the time scale
 * is zero; when an in-screen timer expires, TopContentFinished or ButtomContentFinished writes the
 * title and body. OnClickSkip either completes the current step or advances through UpdateDialog,
 * and after the last line the OutScreen timer reaches EndState, which hides everything and invokes
 * contentDisplayOver.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class StoryContentControl : MonoBehaviour
{
    /// <summary>
    /// Found lazily by GetInstance and cleared in OnDisable, so a later call searches the scene
    /// again.
    /// </summary>
    private static StoryContentControl instance = null;

    public float inscreenDuration;
    public float outscreenDuration;
    public Transform topAnimationNode;
    public Transform buttomAnimationNode;
    /// <summary>
    /// UpdateView moves both animation nodes back to these positions before each run.
    /// </summary>
    public Vector3 topOriginalPos;
    public Vector3 buttomOriginalPos;
    public UI2DSprite emotionIcon;
    public UI2DSprite monsterIcon;
    public TaskStoryControl playerContent;
    public TaskStoryControl monsterContent;
    public GameObject shadowBackground;
    public GameObject skipButton;
    public Sprite[] emotionRes;

    public StoryContentControl.ContentState testState = StoryContentControl.ContentState.GameBegin;
    public int levelIndex = 0;
    public bool enableDebug = false;
    /// <summary>
    /// Seconds between characters when showLabelText reveals a line.
    /// </summary>
    public float delayTimeEachString = 0.05f;
    /// <summary>
    /// Gates both the Animator triggers in PlayTween and the character-by-character reveal; when
    /// false, text appears at once.
    /// </summary>
    public bool playTalkEffect = false;
    /// <summary>
    /// Keys are this header followed by the level number, so level 3 looks up StoryBegin_Level3.
    /// </summary>
    public static string gameBeginKeyHeader = "StoryBegin_Level";
    public static string gameOverKeyHeader = "StoryOver_Level";

    /// <summary>
    /// Holds only the dialogue lines; line i pairs with the sprite name at infoStr[i*2].
    /// </summary>
    private List<string> contentList;
    private string[] infoStr;
    private int currentIndex = 0;
    private TypewriterEffect currentEffect = null;
    /// <summary>
    /// Invoked by EndState when the sequence closes; cleared on disable, so callers must set it
    /// again afterwards.
    /// </summary>
    internal Action contentDisplayOver = null;

    private AnimationState animationState = AnimationState.None;
    private float animationTimer = 0;
    /// <summary>
    /// Counts showLabelText coroutines that have started and not yet finished.
    /// </summary>
    private int showLabelNum = 0;

    public enum ContentState
    {
        GameBegin,
        GameOver,
        BossInsight,
        EliteInsight
    }

    public enum AnimationState
    {
        None,
        FirstInscreen,
        SecondInscreen,
        ViewContent,
        OutScreen,
        End
    }

    public static StoryContentControl GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(StoryContentControl)) as StoryContentControl;
        }
        return instance;
    }

    void OnDisable()
    {
        contentDisplayOver = null;
        instance = null;
    }

    void Awake()
    {
        contentList = new List<string>();
        // Both panels, their story labels and the skip button start hidden until UpdateView
        // reveals them.
        NGUITools.SetActive(playerContent.gameObject, false);
        NGUITools.SetActive(monsterContent.gameObject, false);
        NGUITools.SetActive(playerContent.storyLabel.gameObject, false);
        NGUITools.SetActive(monsterContent.storyLabel.gameObject, false);
        NGUITools.SetActive(skipButton, false);
    }

    /// <summary>
    /// Each timed state counts unscaled seconds and, once past its duration, resets the timer and
    /// calls its handler; other states wait for a click.
    /// </summary>
    void Update()
    {
        switch (animationState)
        {
            case AnimationState.FirstInscreen:
                {
                    animationTimer += Time.unscaledDeltaTime;
                    if (animationTimer > inscreenDuration)
                    {
                        animationTimer = 0;
                        TopContentFinished();
                    }
                }
                break;
            case AnimationState.SecondInscreen:
                {
                    animationTimer += Time.unscaledDeltaTime;
                    if (animationTimer > inscreenDuration)
                    {
                        animationTimer = 0;
                        ButtomContentFinished();
                    }
                }
                break;
            case AnimationState.OutScreen:
                {
                    animationTimer += Time.unscaledDeltaTime;
                    if (animationTimer > outscreenDuration)
                    {
                        animationTimer = 0;
                        EndState();
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns false when the level's key is missing or its text is empty. A value with a single
    /// entry still returns true and shows the shade and skip button, but no panel. Example:
    /// "a|Hero：Hi|guaiwu1|Boss：Go" yields two lines, the first in the player panel with sprite a,
    /// the second in the monster panel.
    /// </summary>
    public bool UpdateView(ContentState state, int levleIndex)
    {
        playerContent.storyLabel.text = string.Empty;
        monsterContent.storyLabel.text = string.Empty;
        playerContent.titleLabel.text = string.Empty;
        monsterContent.titleLabel.text = string.Empty;
        topAnimationNode.transform.localPosition = topOriginalPos;
        buttomAnimationNode.transform.localPosition = buttomOriginalPos;

        switch (state)
        {
            case ContentState.GameBegin:
                {
                    currentIndex = 0;
                    if (!Localization.Exists((gameBeginKeyHeader + levleIndex.ToString())))
                        return false;
                    string val = Localization.Get(gameBeginKeyHeader + levleIndex.ToString());
                    if (string.IsNullOrEmpty(val))
                        return false;
                    infoStr = val.Split('|');
                }
                break;
            case ContentState.GameOver:
                {
                    currentIndex = 0;
                    if (!Localization.Exists(gameOverKeyHeader + levleIndex.ToString()))
                        return false;
                    string val = Localization.Get(gameOverKeyHeader + levleIndex.ToString());
                    if (string.IsNullOrEmpty(val))
                        return false;
                    infoStr = val.Split('|');
                }
                break;
            case ContentState.BossInsight:
                {
                }
                break;
            case ContentState.EliteInsight:
                {
                }
                break;
            default:
                return false;
        }
        // EndState nulls infoStr, so a state that loads nothing this run stops here.
        if (infoStr == null)
            return false;

        emotionIcon.sprite2D = GetSpriteByName(infoStr[0]);
        emotionIcon.MakePixelPerfect();

        int index = 0;
        contentList.Clear();
        // first string is hero's head
        foreach (string str in infoStr)
        {
            // Odd positions are lines; even positions are sprite names, read later through
            // currentIndex*2.
            if ((index % 2) != 0)
                contentList.Add(str);
            ++index;
        }
        NGUITools.SetActive(shadowBackground, true);
        NGUITools.SetActive(skipButton, true);
        if (contentList.Count != 0)
        {
            // A sprite name containing "guaiwu" sends the line to the monster panel and the
            // SecondInscreen timer; any other name uses the player panel and FirstInscreen.
            if (!infoStr[0].Contains("guaiwu"))
            {
                NGUITools.SetActive(playerContent.gameObject, true);
                NGUITools.SetActive(monsterContent.gameObject, false);
                NGUITools.SetActive(emotionIcon.gameObject, true);
                playerContent.storyLabel.text = string.Empty;
                playerContent.titleLabel.text = string.Empty;

                emotionIcon.sprite2D = GetSpriteByName(infoStr[currentIndex * 2]);
                emotionIcon.MakePixelPerfect();
                animationState = AnimationState.FirstInscreen;
                PlayTween(playerContent.gameObject, "InScreen");
            }
            else
            {
                NGUITools.SetActive(playerContent.gameObject, false);
                NGUITools.SetActive(monsterContent.gameObject, true);
                NGUITools.SetActive(monsterIcon.gameObject, true);
                monsterIcon.sprite2D = GetSpriteByName(infoStr[currentIndex * 2]);
                monsterIcon.MakePixelPerfect();

                monsterContent.storyLabel.text = string.Empty;
                monsterContent.titleLabel.text = string.Empty;
                animationState = AnimationState.SecondInscreen;
                PlayTween(monsterContent.gameObject, "InScreen");
            }
        }
        return true;
    }

    /// <summary>
    /// Linear search by exact name; returns null when nothing in emotionRes matches.
    /// </summary>
    public Sprite GetSpriteByName(string name)
    {
        foreach (Sprite spr in emotionRes)
        {
            if (spr.name == name)
                return spr;
        }
        return null;
    }

    /// <summary>
    /// An active typewriter is finished first. A panel still sliding in is cut short to show its
    /// text, and its Animator gets the Default trigger. Otherwise the line is already shown and the
    /// dialogue advances.
    /// </summary>
    public void OnClickSkip()
    {
        if (currentEffect != null)
        {
            currentEffect.Finish();
            return;
        }

        Animator anim = null;
        switch (animationState)
        {
            case AnimationState.FirstInscreen:
                {
                    animationTimer = 0;
                    TopContentFinished();
                    anim = playerContent.gameObject.GetComponentInChildren<Animator>();
                    if (anim != null)
                        anim.SetTrigger("Default");
                }
                break;
            case AnimationState.SecondInscreen:
                {
                    animationTimer = 0;
                    ButtomContentFinished();
                    anim = monsterContent.gameObject.GetComponentInChildren<Animator>();
                    if (anim != null)
                        anim.SetTrigger("Default");
                }
                break;
            default:
                UpdateDialog();
                break;
        }
    }

    /// <summary>
    /// Clears the effect's handlers, and forgets it only when it is the tracked effect, so a stale
    /// effect cannot clear a newer one.
    /// </summary>
    public void TypeWriteFinished(TypewriterEffect typeEffect)
    {
        typeEffect.onFinished.Clear();
        if (currentEffect == typeEffect)
            currentEffect = null;
    }

    /// <summary>
    /// After the last line the skip button is hidden, which keeps further clicks from pushing
    /// currentIndex past contentList. Both panels get exit triggers, and Update's OutScreen timer
    /// then calls EndState.
    /// </summary>
    private void UpdateDialog()
    {
        ++currentIndex;
        if (contentList.Count == currentIndex)
        {
            animationState = AnimationState.OutScreen;
            NGUITools.SetActive(skipButton, false);
            PlayTween(playerContent.gameObject, "LeftOutScreen");
            PlayTween(monsterContent.gameObject, "RightOutScreen");
        }
        else
        {
            if (!infoStr[currentIndex * 2].Contains("guaiwu"))
            {
                NGUITools.SetActive(playerContent.gameObject, true);
                NGUITools.SetActive(monsterContent.gameObject, false);
                NGUITools.SetActive(emotionIcon.gameObject, true);
                playerContent.storyLabel.text = string.Empty;
                playerContent.titleLabel.text = string.Empty;

                emotionIcon.sprite2D = GetSpriteByName(infoStr[currentIndex * 2]);
                emotionIcon.MakePixelPerfect();
                animationState = AnimationState.FirstInscreen;
                PlayTween(playerContent.gameObject, "InScreen");
            }
            else
            {
                NGUITools.SetActive(playerContent.gameObject, false);
                NGUITools.SetActive(monsterContent.gameObject, true);
                NGUITools.SetActive(monsterIcon.gameObject, true);
                monsterIcon.sprite2D = GetSpriteByName(infoStr[currentIndex * 2]);
                monsterIcon.MakePixelPerfect();

                monsterContent.storyLabel.text = string.Empty;
                monsterContent.titleLabel.text = string.Empty;

                animationState = AnimationState.SecondInscreen;
                PlayTween(monsterContent.gameObject, "InScreen");
            }
        }
    }

    /// <summary>
    /// Returns false and does nothing when talk effects are off or no Animator exists under
    /// rootNode.
    /// </summary>
    public bool PlayTween(GameObject rootNode, string triggerName)
    {
        if (!playTalkEffect)
            return false;
        Animator anim = rootNode.GetComponentInChildren<Animator>();
        if (anim == null)
            return false;
        anim.SetTrigger(triggerName);
        return true;
    }

    /// <summary>
    /// Waits 0.25 s, then shows growing prefixes up to the whole string: "Hi" goes "", "H", "Hi",
    /// one step per delayTimeEachString.
    /// </summary>
    IEnumerator showLabelText(UILabel label, string dest_text)
    {
        ++showLabelNum;
        yield return new WaitForSeconds(0.25f);
        int text_index = 0;
        while (text_index <= dest_text.Length)
        {
            label.text = dest_text.Substring(0, text_index);
            text_index++;
            yield return new WaitForSeconds(delayTimeEachString);
        }
        --showLabelNum;
    }

    public void TopContentFinished()
    {
        animationState = AnimationState.None;
        NGUITools.SetActive(emotionIcon.gameObject, true);
        NGUITools.SetActive(monsterContent.storyLabel.gameObject, true);
        // Lines split on the full-width colon into title and body; any other part count is logged
        // and shown whole with no title.
        string[] sep = contentList[currentIndex].Split('：');
        if (sep.Length != 2)
        {
            GameDebug.LogError("Invalid story content");
            if (playTalkEffect)
            {
                // Only one reveal runs at a time. A stopped coroutine never reaches its own
                // decrement, so the count is lowered here.
                if (showLabelNum > 0)
                {
                    StopAllCoroutines();
                    --showLabelNum;
                }
                StartCoroutine(showLabelText(playerContent.storyLabel, contentList[currentIndex]));
            }
            else
                playerContent.storyLabel.text = contentList[currentIndex];
        }
        else
        {
            playerContent.titleLabel.text = sep[0];
            if (playTalkEffect)
            {
                if (showLabelNum > 0)
                {
                    StopAllCoroutines();
                    --showLabelNum;
                }
                StartCoroutine(showLabelText(playerContent.storyLabel, sep[1]));
            }
            else
                playerContent.storyLabel.text = sep[1];
        }
        NGUITools.SetActive(playerContent.storyLabel.gameObject, true);
    }

    /// <summary>
    /// Monster-panel counterpart of TopContentFinished, reached from SecondInscreen or a skip
    /// during it.
    /// </summary>
    public void ButtomContentFinished()
    {
        animationState = AnimationState.None;
        NGUITools.SetActive(monsterIcon.gameObject, true);
        NGUITools.SetActive(playerContent.storyLabel.gameObject, true);
        string[] sep = contentList[currentIndex].Split('：');
        if (sep.Length != 2)
        {
            GameDebug.LogError("Invalid story content");
            if (playTalkEffect)
            {
                if (showLabelNum > 0)
                {
                    StopAllCoroutines();
                    --showLabelNum;
                }
                StartCoroutine(showLabelText(monsterContent.storyLabel, contentList[currentIndex]));
            }
            else
                monsterContent.storyLabel.text = contentList[currentIndex];
        }
        else
        {
            monsterContent.titleLabel.text = sep[0];
            if (playTalkEffect)
            {
                if (showLabelNum > 0)
                {
                    StopAllCoroutines();
                    --showLabelNum;
                }
                StartCoroutine(showLabelText(monsterContent.storyLabel, sep[1]));
            }
            else
                monsterContent.storyLabel.text = sep[1];
        }
        NGUITools.SetActive(monsterContent.storyLabel.gameObject, true);
    }

    /// <summary>
    /// Resets currentIndex and infoStr so the next UpdateView starts clean; the callback runs
    /// before the shade is hidden.
    /// </summary>
    public void EndState()
    {
        animationState = AnimationState.None;
        currentIndex = 0;
        NGUITools.SetActive(playerContent.gameObject, false);
        NGUITools.SetActive(monsterContent.gameObject, false);
        NGUITools.SetActive(playerContent.storyLabel.gameObject, false);
        NGUITools.SetActive(monsterContent.storyLabel.gameObject, false);
        infoStr = null;
        if (contentDisplayOver != null)
            contentDisplayOver();
        NGUITools.SetActive(shadowBackground, false);
    }
}
