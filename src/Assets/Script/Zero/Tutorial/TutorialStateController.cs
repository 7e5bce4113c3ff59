/*
 * Runs a scripted tutorial in which each step pauses the level, shows one tip object and waits for
 * a single input. A step method, such as JumpOnce or QTE, sets currentState, shows its tip, calls
 * PauseGame and enables only the button or screen tap that step needs. The onPress handlers
 * registered in Start, and the public ClickScreen, check currentState; when it matches they hide
 * the tip, reset the state to None, resume the level and may perform the action, such as an air
 * jump, the skill, firing or a counter attack. Steps with two pages use childstate so that the
 * first tap only swaps the tip. Start must run before any step method, because it resolves the
 * buttons those methods use.
 */
using DG.Tweening;
using gamedef;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialStateController : MonoBehaviour
{
    /// <summary>
    /// Page within a two-page step (HP, CrystalIntroduction, Combo, Attack): entering the step sets
    /// FirstState, and the first ClickScreen moves it to SecondState.
    /// </summary>
    private enum ChildState
    {
        None,
        FirstState,
        SecondState,
    }
    /// <summary>
    /// Public so TutorialTrigger can pick a step in the inspector. EnableInput and DisableInput are
    /// trigger commands only, since no method stores them in currentState.
    /// </summary>
    public enum State
    {
        None,
        StartTutorial,
        HP,
        QTE,
        Coin,
        Jump,
        AirJump,
        Attack,
        Skill,
        Combo,
        Boost,
        Shoot,
        EndTutorial,
        QTE2,
        QTE3,
        Attack2,
        Crystal,
        Jump2One,
        JumpAndQTE,
        JumpAndQTE2,
        JumpAndShoot,
        JumpAndShoot2,
        EnableInput,
        DisableInput,
        GrilTalks,
        CrystalIntroduction,
        
    }

    public GameObject coinTips;
    public GameObject jumpOnceTips;
    public GameObject jumpTwiceStep1Tips;
    public GameObject jumpTwiceTips;
    public GameObject attackTips;
    public GameObject attackTips2;
    public GameObject superSkillTips;
    public GameObject comboTips;
    /// <summary>
    /// On the second Combo page its text is replaced with the localized "GirlCombo2" string.
    /// </summary>
    public UILabel comboLabel;
    public GameObject crystalTips;
    public GameObject crystalIntroduction;//水晶升级界面
    public GameObject starLevel;//水晶升级——能量条
    public GameObject shootTips;
    public GameObject finnishedTutorialTips;
    public GameObject startTutorial;
    public GameObject getPropTips;
    public GameObject girlAttackTips;
    public GameObject hpTips;
    public GameObject spTips;
    public GameObject qteTips;
    public GameObject qteTips2;
    public GameObject qteTips3;
    public GameObject jumpAndQTETips;
    public GameObject jumpAndQTETips2;
    public GameObject jumpAndShootTips;
    public GameObject jumpAndShootTips2;

    public GameObject girlTalksTips;
    public UILabel girlTalksLabel;
    public UISprite girlTalkPrincess;

    public UISprite energyBar;
    /// <summary>
    /// Overlay shown while paused; EnableScreenClick switches its UIButton on or off to allow or
    /// block taps on the screen.
    /// </summary>
    public GameObject blackShade;
    public GameObject parentNode;

    /// <summary>
    /// Index 0 is the half-screen attack area and index 1 is the jump area, as added in Start; they
    /// stay hidden until EnableInput.
    /// </summary>
    private List<GameObject> halfScreenButton; 
    private BoostController boostController;
    private UIButton jumpButton;
    private UIButton superSkillButton;
    private UIButton attackButton;
    public UIButton pauseButton;
    /// <summary>
    /// Set by PauseGame and cleared by ResumeGame.
    /// </summary>
    internal bool isPauseState=false;
    /// <summary>
    /// Set by the QTE-type steps and used, then cleared, by QTEClick for the counter attack.
    /// </summary>
    private GameObject[] targets;
    private string counterHintName;
    private InGameMenu inGameMenu;
    private State currentState;
    private ChildState childstate;
    private HierarchicalStateMachine shootStateMachine;        
    /// <summary>
    /// Finds the controller lazily with FindObjectOfType and caches it until OnDisable clears the
    /// cache. It logs a message and returns null when none is found.
    /// </summary>
    public static TutorialStateController GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(TutorialStateController)) as TutorialStateController;
            if (!instance)
                GameDebug.Log("Can not find TutorialStateController instance");
        }
        return instance;
    }
    private static TutorialStateController instance;
    /// <summary>
    /// Seconds the counter hint stays up; QTEClick passes it to HintGUI.
    /// </summary>
    public float counterHintDuration = 1.0f;

    public float chargeDuration = 2.0f;
    public float releaseDuration = 1.0f;


    /// <summary>
    /// Clearing the cache makes the next GetInstance search the scene again instead of returning a
    /// disabled component.
    /// </summary>
    private void OnDisable()
    {
        instance = null;
    }

    /// <summary>
    /// Resolves the three virtual buttons under parentNode, hides the half-screen areas and hooks
    /// the press handlers. The attack button gets both AttackClick and QTEClick, and the skill
    /// button gets both SuperSkillClick and ShootClick. Each handler returns unless currentState is
    /// one of its own states, and the one that acts resets the state to None, so a single press
    /// ends at most one step.
    /// </summary>
    void Start()
    {
        VirtualKeyController virtualKeyController = parentNode.GetComponentInChildren<VirtualKeyController>();

        attackButton = virtualKeyController.attack.gameObject.GetComponent<UIButton>();

        jumpButton = virtualKeyController.jump.gameObject.GetComponent<UIButton>();

        superSkillButton = virtualKeyController.skill.gameObject.GetComponent<UIButton>();
        
        halfScreenButton = new List<GameObject>();
        halfScreenButton.Add(virtualKeyController.halfScreenAttack.gameObject);
        halfScreenButton.Add(virtualKeyController.halfScreenJump.gameObject);

        GameInput.GetInstance().SetTutorialMode(true);

        halfScreenButton[0].SetActive(false);
        halfScreenButton[1].SetActive(false);

        EventDelegate.Add(jumpButton.gameObject.GetComponent<UIEventTrigger>().onPress, JumpClick);
        EventDelegate.Add(attackButton.gameObject.GetComponent<UIEventTrigger>().onPress, AttackClick);
        EventDelegate.Add(attackButton.gameObject.GetComponent<UIEventTrigger>().onPress, QTEClick);
        EventDelegate.Add(superSkillButton.gameObject.GetComponent<UIEventTrigger>().onPress, SuperSkillClick);
        EventDelegate.Add(superSkillButton.gameObject.GetComponent<UIEventTrigger>().onPress, ShootClick);
        currentState = State.None;
        childstate = ChildState.None;

        inGameMenu = parentNode.GetComponentInChildren<InGameMenu>();
    }

    void LateUpdate()
    {
    }

    /// <summary>
    /// Every step method calls this after showing its tip. It sets isIgnorePause on the in-game
    /// menu while the tutorial holds the pause.
    /// </summary>
    void PauseGame()
    {
        isPauseState = true; 
        LevelStateMachine.GetInstance().ChangeState("PauseState");
        inGameMenu.isIgnorePause = true;
        blackShade.SetActive(true);
    }

    /// <summary>
    /// Disables all three buttons after resuming, so each step method has to re-enable the one it
    /// wants; only EnableInput turns them all back on.
    /// </summary>
    void ResumeGame()
    {
        isPauseState = false; 
        LevelStateMachine.GetInstance().ChangeState("NormalState");
        inGameMenu.isIgnorePause = false;

        jumpButton.isEnabled = false;
        superSkillButton.isEnabled = false;
        attackButton.isEnabled = false;

        blackShade.SetActive(false);
    }

    void EnableScreenClick(bool enabled)
    {
        blackShade.GetComponent<UIButton>().isEnabled = enabled;
    }
    //QTE时先跳起
    public void JumpAndQTE(GameObject[] targets, string hintName)
    {
        currentState = State.JumpAndQTE;
        this.counterHintName = hintName;
        this.targets = targets;
        jumpAndQTETips.SetActive(true);

        PauseGame();
        EnableScreenClick(false);

        jumpButton.isEnabled = true;
        MainCharacter.GetInstance().knight.counterController.EnableHint = false;
    }

    //QTE时先跳起
    public void JumpAndQTE2(GameObject[] targets, string hintName)
    {
        currentState = State.JumpAndQTE2;
        this.counterHintName = hintName;
        this.targets = targets;
        jumpAndQTETips2.SetActive(true);

        PauseGame();
        EnableScreenClick(false);

        attackButton.isEnabled = true;
        MainCharacter.GetInstance().knight.counterController.EnableHint = false;
    }

    /// <summary>
    /// The jump button ends this step through JumpClick.
    /// </summary>
    public void JumpAndShoot()
    {
        currentState = State.JumpAndShoot;        
        jumpAndShootTips.SetActive(true);

        PauseGame();
        EnableScreenClick(false);

        jumpButton.isEnabled = true;
    }

    /// <summary>
    /// The skill button ends this step through ShootClick, which puts the knight into FireState.
    /// </summary>
    public void JumpAndShoot2()
    {
        currentState = State.JumpAndShoot2;        
        jumpAndShootTips2.SetActive(true);

        PauseGame();
        EnableScreenClick(false);

        superSkillButton.isEnabled = true;
        }
    /// <summary>
    /// Enables all three buttons, but no press handler acts in StartTutorial, so the step ends only
    /// through ClickScreen.
    /// </summary>
    public void StartTutorial()
    {
        currentState = State.StartTutorial;

        jumpButton.isEnabled = true;
        superSkillButton.isEnabled = true;
        attackButton.isEnabled = true;      
        startTutorial.SetActive(true);
        
        PauseGame();
    }

    /// <summary>
    /// Two-page tap step: the first ClickScreen swaps hpTips for spTips, and the second hides
    /// spTips and resumes.
    /// </summary>
    public void HP()
    {
        currentState = State.HP;
        childstate = ChildState.FirstState;
        hpTips.SetActive(true);
        
        EnableScreenClick(true);

        PauseGame();
    }

    /// <summary>
    /// Stores the counter targets and hint name for QTEClick and leaves only the attack button
    /// live. It also turns off the knight's counter hint until QTEClick turns it back on.
    /// </summary>
    public void QTE(GameObject[] targets, string hintName)
    {
        this.targets = targets;
        counterHintName = hintName;
        currentState = State.QTE;
        qteTips.SetActive(true);
        

        PauseGame();
        EnableScreenClick(false);

        attackButton.isEnabled = true;
        MainCharacter.GetInstance().knight.counterController.EnableHint = false;
    }

    /// <summary>
    /// Identical to QTE except for the tip object; QTE3 follows the same pattern.
    /// </summary>
    public void QTE2(GameObject[] targets, string hintName)
    {
        this.targets = targets;
        counterHintName = hintName;
        currentState = State.QTE2;
        qteTips2.SetActive(true);
        

        PauseGame();
        EnableScreenClick(false);

        attackButton.isEnabled = true;
        MainCharacter.GetInstance().knight.counterController.EnableHint = false;
    }

    public void QTE3(GameObject[] targets, string hintName)
    {
        this.targets = targets;
        counterHintName = hintName;
        currentState = State.QTE3;
        qteTips3.SetActive(true);
        

        PauseGame();
        EnableScreenClick(false);

        attackButton.isEnabled = true;
        MainCharacter.GetInstance().knight.counterController.EnableHint = false;
    }

    /// <summary>
    /// Single-page tap step, ended by ClickScreen.
    /// </summary>
    public void PickUpCoin()
    {
        EnableScreenClick(true);
        currentState = State.Coin;
        coinTips.SetActive(true);
        
        PauseGame();
    }

    /// <summary>
    /// Ended by JumpClick. Unlike AirJump, it does not call DoAirJump.
    /// </summary>
    public void JumpTwiceStepOne()
    {
        currentState = State.Jump2One;
        jumpTwiceStep1Tips.SetActive(true);        

        jumpButton.isEnabled = true;

        EnableScreenClick(false);
        PauseGame();
    }

    public void JumpOnce()
    {
        currentState = State.Jump;
        jumpOnceTips.SetActive(true);

        jumpButton.isEnabled = true;

        EnableScreenClick(false);
        
        PauseGame();
    }

    /// <summary>
    /// JumpClick ends this step and also makes the character air-jump.
    /// </summary>
    public void JumpTwice()
    {
        currentState = State.AirJump;
        jumpTwiceTips.SetActive(true);

        jumpButton.isEnabled = true;

        EnableScreenClick(false);
        
        PauseGame();
    }

    /// <summary>
    /// Starts with the girlAttackTips page, which is advanced by tapping. The first ClickScreen
    /// swaps it for attackTips, enables the attack button and blocks taps, so AttackClick finishes
    /// the step.
    /// </summary>
    public void Attack()
    {
        currentState = State.Attack;
        childstate = ChildState.FirstState;
        girlAttackTips.SetActive(true);

        EnableScreenClick(true);
        
        PauseGame();
    }

    public void Attack2()
    {
        currentState = State.Attack2;
        attackTips2.SetActive(true);

        PauseGame();
        EnableScreenClick(false);

        attackButton.isEnabled = true;
    }

    /// <summary>
    /// Fills the boost energy to 100% (1.0f) so the skill can fire; SuperSkillClick then calls
    /// DoSkill.
    /// </summary>
    public void SuperSkill()
    {
        currentState = State.Skill;
        boostController = MainCharacter.GetInstance().BoostController;
        boostController.AddEnegyPercentage(1.0f);

        superSkillButton.isEnabled = true;
        
        superSkillTips.SetActive(true);

        EnableScreenClick(false);

        PauseGame();
    }

    public void Shoot()
    {
        currentState = State.Shoot;

        superSkillButton.isEnabled = true;
        
        shootTips.SetActive(true);
        blackShade.GetComponent<UIButton>().isEnabled = false;
        PauseGame();

        EnableScreenClick(false);
    }

    /// <summary>
    /// Does not call EnableScreenClick, so taps stay allowed or blocked as the previous step left
    /// them. Two taps through ClickScreen end the step.
    /// </summary>
    public void Combo()
    {
        currentState = State.Combo;
        childstate = ChildState.FirstState;
        
        comboTips.SetActive(true);

        PauseGame();
    }

    /// <summary>
    /// Single-page tap step, ended by ClickScreen.
    /// </summary>
    public void Boost()
    {
        currentState = State.Boost;
        
        getPropTips.SetActive(true);

        PauseGame();
        EnableScreenClick(true);
    }

    public void Crystal()
    {
        currentState = State.Crystal;
        
        crystalTips.SetActive(true);

        PauseGame();
    }

    /// <summary>
    /// Two pages: the first tap swaps crystalIntroduction for the starLevel energy bar, and the
    /// second hides it and resumes.
    /// </summary>
    public void CrystalIntroduction()
    {
        currentState = State.CrystalIntroduction;
        childstate = ChildState.FirstState;

        crystalIntroduction.SetActive(true);
        EnableScreenClick(true);

        PauseGame();
    }

    /// <summary>
    /// ClickScreen hides this tip and shows tutorialReward.
    /// </summary>
    public void EndTutorial()
    {
        currentState = State.EndTutorial;
        
        finnishedTutorialTips.SetActive(true);

        PauseGame();
    }

    /// <summary>
    /// Acts only in the five jump states; in any other state it returns before resuming. After
    /// resuming it passes the Jump button to GameInput.SetTutorialButtonState.
    /// </summary>
    void JumpClick()
    {
        if (currentState == State.Jump)
        {
            currentState = State.None;
            jumpOnceTips.SetActive(false);
        }
        else if (currentState == State.Jump2One)
        {
            currentState = State.None;
            jumpTwiceStep1Tips.SetActive(false);
        }
        else if (currentState == State.AirJump)
        {
            currentState = State.None;
            jumpTwiceTips.SetActive(false);

            MainCharacter.GetInstance().DoAirJump();
        }
        else if (currentState == State.JumpAndShoot)
        {
            currentState = State.None;
            jumpAndShootTips.SetActive(false);
        }        
        else if (currentState == State.JumpAndQTE)
        {
            currentState = State.None;
            jumpAndQTETips.SetActive(false);
        }
        else
        {
            return;
        }

        // Taps are re-enabled before resuming, so the next tap step can use the shade.
        EnableScreenClick(true);
        ResumeGame();

        GameInput.GetInstance().SetTutorialButtonState(GameInput.Button.Jump, GameInput.Button.None);
    }

    void AttackClick()
    {
        if (currentState == State.Attack || currentState == State.Attack2)
        {
            currentState = State.None;
            attackTips.SetActive(false);
            attackTips2.SetActive(false);
        }
        else
        {
            return;
        }

        EnableScreenClick(true);
        ResumeGame();
        GameInput.GetInstance().SetTutorialButtonState(GameInput.Button.Attack, GameInput.Button.None);
    }

    /// <summary>
    /// DoSkill runs after ResumeGame, once the level is back in NormalState.
    /// </summary>
    void SuperSkillClick()
    {
        if (currentState == State.Skill)
        {
            currentState = State.None;
            superSkillTips.SetActive(false);
        }
        else
        {
            return;
        }
        EnableScreenClick(true);
        ResumeGame();

        MainCharacter.GetInstance().DoSkill();
    }

    /// <summary>
    /// Coroutine that only waits 0.5 seconds and then ends.
    /// </summary>
    System.Collections.IEnumerator DelateTime()
    {
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Covers Shoot and JumpAndShoot2. The knight enters FireState before the level resumes.
    /// </summary>
    void ShootClick()
    {
        if (currentState == State.Shoot)
        {
            currentState = State.None;
            shootTips.SetActive(false);
        }
        else if (currentState == State.JumpAndShoot2)
        {
            currentState = State.None;
            jumpAndShootTips2.SetActive(false);
        }
        else
        {
            return;
        }

        EnableScreenClick(true);
        MainCharacter.GetInstance().knight.ChangeState("FireState");
        ResumeGame();
    }

    /// <summary>
    /// Acts in QTE, QTE2, QTE3 and JumpAndQTE2. It resumes, counter-attacks the stored targets,
    /// shows the hint for counterHintDuration when a name was given and re-enables the knight's
    /// counter hint. It then clears targets and the hint name so a later step cannot reuse them.
    /// </summary>
    void QTEClick()
    {
        if (currentState == State.QTE || currentState == State.QTE2 || currentState == State.QTE3)
        {
            attackButton.isEnabled = false;
            currentState = State.None;
            qteTips.SetActive(false);
            qteTips2.SetActive(false);
            qteTips3.SetActive(false);
        }
        else if (currentState == State.JumpAndQTE2)
        {            
            currentState = State.None;
            jumpAndQTETips2.SetActive(false);
        }
        else
        {
            return;
        }

        EnableScreenClick(true);
        ResumeGame();
        MainCharacter.GetInstance().knight.CounterAttack(targets);
        if (!String.IsNullOrEmpty(counterHintName))
        {
            HintGUI.GetInstance().SetAutoDisableHint(counterHintName, true, counterHintDuration);
        }
        MainCharacter.GetInstance().knight.counterController.EnableHint = true;

        targets = null;
        counterHintName = null;
    }

    /// <summary>
    /// The portrait sprite name is built from the number, so princessNumber 3 gives "renwu_03" and
    /// 12 gives "renwu_012". Ended by ClickScreen.
    /// </summary>
    public void GrilTalks(string tipsText, int princessNumber)
    {
        currentState = State.GrilTalks;
        girlTalksLabel.text = tipsText;
        girlTalksTips.SetActive(true);
        girlTalkPrincess.spriteName = string.Format("renwu_0{0}", princessNumber);

        EnableScreenClick(true);

        PauseGame();
    }

    /// <summary>
    /// On the first tap, a two-page step swaps its page and returns while the level stays paused.
    /// The second tap, or the only tap of a single-page step, falls through to reset both states
    /// and resume. A state with no case here, None included, still falls through to that reset and
    /// ResumeGame.
    /// </summary>
    public void ClickScreen()
    {
        switch (currentState)
        {
            case State.StartTutorial:
                startTutorial.SetActive(false);
                break;
            case State.HP:
                if (childstate == ChildState.FirstState)
                {
                    childstate = ChildState.SecondState;
                    spTips.SetActive(true);
                    hpTips.SetActive(false);
                    return;
                }
                if (childstate == ChildState.SecondState)
                {
                    spTips.SetActive(false);
                }
                break;

            case State.CrystalIntroduction:
                if (childstate == ChildState.FirstState)
                {
                    childstate = ChildState.SecondState;
                    starLevel.SetActive(true);
                    crystalIntroduction.SetActive(false);
                    return;
                }
                if (childstate == ChildState.SecondState)
                {
                    starLevel.SetActive(false);
                }
                break;
            case State.GrilTalks:
                girlTalksTips.SetActive(false);                
                break;
            case State.Coin:
                coinTips.SetActive(false);
                break;
            case State.Combo:
                if (childstate == ChildState.FirstState)
                {
                    childstate = ChildState.SecondState;
                    comboLabel.text = Localization.Get("GirlCombo2");
                    return;
                }
                if (childstate == ChildState.SecondState)
                {
                    comboTips.SetActive(false);
                }
                break;
            case State.Crystal:
                crystalTips.SetActive(false);
                break;
            case State.Attack:
                if (childstate == ChildState.FirstState)
                {
                    childstate = ChildState.SecondState;
                    girlAttackTips.SetActive(false);
                    attackButton.isEnabled = true;
                    attackTips.SetActive(true);
                    EnableScreenClick(false);
                    return;
                }
                break;
            case State.Boost:
                getPropTips.SetActive(false);
                break;
            case State.EndTutorial:
                finnishedTutorialTips.SetActive(false);
                tutorialReward.SetActive(true);
                break;
            default:
                break;
        }

        childstate = ChildState.None;
        currentState = State.None;
        ResumeGame();
    }

    //When begin shooting need to disable input
    //When knight win level, enable input
    public void EnableInput()
    {
        GameInput.GetInstance().SetTutorialMode(false);

        halfScreenButton[0].SetActive(true);
        halfScreenButton[1].SetActive(true);
        jumpButton.isEnabled = true;
        attackButton.isEnabled = true;
        superSkillButton.isEnabled = true;
        blackShade.GetComponent<UIButton>().isEnabled = false;
    }

    /// <summary>
    /// Exact reverse of EnableInput: tutorial mode is back on, the half-screen areas are hidden,
    /// the buttons are disabled and the shade takes taps again.
    /// </summary>
    public void DisableInput()
    {
        GameInput.GetInstance().SetTutorialMode(true);

        halfScreenButton[0].SetActive(false);
        halfScreenButton[1].SetActive(false);
        jumpButton.isEnabled = false;
        attackButton.isEnabled = false;
        superSkillButton.isEnabled = false;
        blackShade.GetComponent<UIButton>().isEnabled = true;
    }

    /// <summary>
    /// Reward panel that ClickScreen shows once the EndTutorial tip is dismissed.
    /// </summary>
    public GameObject tutorialReward;

    /// <summary>
    /// Reports the final tutorial step as done, then loads the MainMenu scene.
    /// </summary>
    public void GetTutorialReward()
    {
        PlayerCharacters.Instance.TutorialStepDoneRequest(TutorialManage.TutorialDoneStep.Tutorial_27EndlessModel_Done, false);
        Loader.LoadScene("MainMenu");
    }
}
