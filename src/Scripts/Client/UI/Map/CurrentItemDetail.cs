/*
 * Shows the selected upgrade item's level, main stat, score bonus and experience, and previews the
 * values it would reach with the chosen materials. The "Upgrade" and "MaterialSelected" events
 * rebuild the panel through UpdateViewData. "LevelUpSliderShow" starts a bar animation instead:
 * Update then calls Run_ every frame, and Run_ fills the bar once for each gained level and then
 * up to the final experience fraction. The animation keeps its state in a reused SliderRun and the
 * run flag; when it ends or StopRun is called, the mask and effect are hidden, the view is rebuilt
 * and the optional callback runs. All item data is read from
 * PlayerUpgrade.Instance.ItemCurrentHanle.
 */
using PKGMETA;
using UnityEngine;
using System;
using System.Collections.Generic;
using OvRes;

public class CurrentItemDetail : MonoBehaviour {
    // on/off by switches
    [Serializable]
    public class fx {
        public GameObject root;
        public List<ParticleSystem> particleSystems;
        public void SetActive(Boolean flag) {
            root.SetActive(flag);
        }

        /// <summary>
        /// AutoSliderRun passes the time of one fill here, so each particle lives exactly as long
        /// as one pass of the bar.
        /// </summary>
        public void SetLifeTime(float lifeTime) {
            foreach (var item in particleSystems) {
                item.startLifetime = lifeTime;
            }
        }
    }
    public fx slider_fx;

    /// <summary>
    /// Payload that LevelUpSliderShow expects: loops is how many full bar fills (level steps) to
    /// play, and action runs when the animation ends.
    /// </summary>
    public class SliderRunAgr {
        public int loops = 0;
        public System.Action action = null;
    }
    /// <summary>
    /// Mutable state of one bar animation, advanced by Run_ every frame and reused across runs.
    /// </summary>
    public class SliderRun {
        public UIProgressBar slider;
        public int loops;
        public float perTime;
        public System.Action action;
        public float timeCount;
        public float endValue;
        public bool endLoop;
        /// <summary>
        /// The time per fill is TotalTime split over the loops, or 0.2 s when there are none, and
        /// is never below 0.05 s. For example, TotalTime 1 with 4 loops gives 0.25 s, but 40 loops
        /// gives 0.025 s, which is raised to 0.05 s, so the run lasts 2 s instead of 1 s. The timer
        /// and endLoop are reset so the object can be reused.
        /// </summary>
        public void Set(UIProgressBar Slider, int Loops, float TotalTime, float EndValue, System.Action Action_) {
            slider = Slider;
            loops = Loops;
            if (loops == 0) {
                perTime = 0.2f;
            } else {
                perTime = TotalTime / loops;
            }
            perTime = (perTime > 0.05f) ? perTime : 0.05f;
            endValue = EndValue;
            // A null action stays null, which lets Run_ and StopRun skip the callback.
            action = Action_ == null ? null : new System.Action(Action_);
            timeCount = 0;
            endLoop = false;
        }
    }
    /// <summary>
    /// Created lazily by AutoSliderRun and kept afterwards; Update advances it only while run is
    /// true.
    /// </summary>
    [HideInInspector]public SliderRun sliderAutoRun;

    public UIProgressBar slider;
    public UILabel levelDesc;
    public UILabel abilityA;
    public UILabel upedLevelDesc;
    public UILabel upedAbilityA;
    public UILabel bonusPoints;
    public UILabel bonusPointsAfter;
    public UILabel expNextLevelNeeded;
    public UILabel expFullLevelNeeded;
    public bool enableDebug;
    public GameObject heroAbilityWord;
    public GameObject mountAbilityWord;
    public GameObject weaponAbilityWord;
    public GameObject levelWord;
    public GameObject bonusPointsWord;
    public UISprite ArrowUp;
    public UISprite ArrowDown;
    public GameObject buttomMask;

    /// <summary>
    /// GetLevelUpResult fills this with the level record for the previewed level, and each
    /// item-type branch casts it to its own record type.
    /// </summary>
    OvRes.tsf4g_csharp_interface dataPointer;
    /// <summary>
    /// The level shown in levelDesc during the animation; UpdateViewData sets it to the item's
    /// viewLevel and Run_ steps it up.
    /// </summary>
    int curViewLevel;
    int nextLevelExpNeeded;
    int fullLevelExpNeeded;

    /// <summary>
    /// The handlers stay registered from Awake until OnDestroy, not only while the component is
    /// enabled.
    /// </summary>
    void Awake() {
        EventManager.RegisterHandler("Upgrade", UpdateViewData);
        EventManager.RegisterHandler("MaterialSelected", UpdateViewData);
        EventManager.RegisterHandler("LevelUpSliderShow", this.LevelUpSliderShow);
    }

    /// <summary>
    /// Advances the bar animation one frame, but only while run is set and a SliderRun exists.
    /// </summary>
    void Update() {
        if(run) {
            if(sliderAutoRun!=null) {
                Run_(sliderAutoRun);
            }
        }
    }

    void OnDestroy() {
        EventManager.RemoveHandler("Upgrade", UpdateViewData);
        EventManager.RemoveHandler("MaterialSelected", UpdateViewData);
        EventManager.RemoveHandler("LevelUpSliderShow", this.LevelUpSliderShow);
    }

    /// <summary>
    /// Blanks the labels while the panel is hidden; OnEnable fills them again.
    /// </summary>
    void OnDisable() {
        levelDesc.text = string.Empty;
        expFullLevelNeeded.text = string.Empty;
        expNextLevelNeeded.text = string.Empty;
        upedLevelDesc.text = string.Empty;
        bonusPoints.text = string.Empty;
        bonusPointsAfter.text = string.Empty;
        abilityA.text = string.Empty;
        upedAbilityA.text = string.Empty;
        bonusPointsAfter.text = string.Empty;
    }

    /// <summary>
    /// Rebuilds the view and hides the mask and bar effect, which AutoSliderRun turns on.
    /// </summary>
    void OnEnable() {
        UpdateViewData();
        slider_fx.SetActive(false);
        buttomMask.SetActive(false);
    }

    /// <summary>
    /// Clears every label and hides every caption and arrow first, so with no current item the
    /// panel stays blank and the bar stays empty.
    /// </summary>
    public void UpdateViewData() {
        levelDesc.text = string.Empty;
        expFullLevelNeeded.text = string.Empty;
        expNextLevelNeeded.text = string.Empty;
        upedLevelDesc.text = string.Empty;
        bonusPoints.text = string.Empty;
        bonusPointsAfter.text = string.Empty;
        levelWord.SetActive(false);
        bonusPointsWord.SetActive(false);
        ArrowUp.gameObject.SetActive(false);
        ArrowDown.gameObject.SetActive(false);
        heroAbilityWord.SetActive(false);
        mountAbilityWord.SetActive(false);
        weaponAbilityWord.SetActive(false);
        abilityA.text = string.Empty;
        upedAbilityA.text = string.Empty;
        bonusPointsAfter.text = string.Empty;

        slider.value = 0.0f;
        if(PlayerUpgrade.Instance.ItemCurrentHanle != null) {
            levelWord.SetActive(true);
            bonusPointsWord.SetActive(true);
            ArrowUp.gameObject.SetActive(true);
            ArrowDown.gameObject.SetActive(true);

            // Both receive outputs from GetLevelUpResult; each branch then overwrites upedLevel
            // with the display level stored in the record.
            uint beforeUpLevel = 0;
            uint upedLevel = 0;
            levelDesc.text = PlayerUpgrade.Instance.ItemCurrentHanle.viewLevel + "/" + PlayerUpgrade.Instance.ItemCurrentHanle.curColorViewMaxLevel;
            abilityA.text = string.Empty;
            upedAbilityA.text = string.Empty;
            bonusPointsAfter.text = string.Empty;
            // Each branch shows the item's current stat next to the stat from the level record
            // that the selected material experience reaches. Heroes show health, and the other
            // types show attack. Unknown item types skip the lookup and leave the preview stat
            // empty.
            switch(PlayerUpgrade.Instance.ItemCurrentHanle.itemType) {
                case (int)ITEM_TYPE.ITEM_TYPE_HERO:
                    HeroItem hero = ((HeroItem)PlayerUpgrade.Instance.ItemCurrentHanle);
                    abilityA.text = hero.healthyPoint.ToString();
                    uint heroUpExp = PlayerUpgrade.Instance.GetMaterialExp();
                    ResHeroLevel pHeroData = null;
                    PlayerUpgrade.Instance.GetLevelUpResult(PlayerUpgrade.Instance.ItemCurrentHanle, heroUpExp, ref beforeUpLevel, ref dataPointer, ref upedLevel);
                    GameDebug.Log(beforeUpLevel);
                    // This requires GetLevelUpResult to leave a ResHeroLevel in dataPointer for
                    // hero items; any other type makes this cast throw.
                    pHeroData = (ResHeroLevel)dataPointer;
                    upedAbilityA.text = pHeroData.dwHealthyP.ToString();
                    upedLevel = (uint)pHeroData.iViewLevel;
                    bonusPoints.text = hero.scoreScale.ToString() + "%";
                    bonusPointsAfter.text = pHeroData.dwScoreScale.ToString() + "%";
                    heroAbilityWord.SetActive(true);
                    mountAbilityWord.SetActive(false);
                    weaponAbilityWord.SetActive(false);
                    break;
                case (int)ITEM_TYPE.ITEM_TYPE_HORSE:
                    MountItem mount = ((MountItem)PlayerUpgrade.Instance.ItemCurrentHanle);
                    abilityA.text = mount.attackPoint.ToString();
                    uint mountUpExp = PlayerUpgrade.Instance.GetMaterialExp();
                    ResMountLevel pMountData = null;
                    PlayerUpgrade.Instance.GetLevelUpResult(PlayerUpgrade.Instance.ItemCurrentHanle, mountUpExp, ref beforeUpLevel, ref dataPointer, ref upedLevel);
                    GameDebug.Log(beforeUpLevel);
                    pMountData = (ResMountLevel)dataPointer;
                    upedAbilityA.text = pMountData.dwNAP.ToString();
                    upedLevel = (uint)pMountData.iShowLevel;
                    bonusPoints.text = mount.scoreScale.ToString() + "%";
                    bonusPointsAfter.text = pMountData.dwScoreScale.ToString() + "%";
                    heroAbilityWord.SetActive(false);
                    mountAbilityWord.SetActive(true);
                    weaponAbilityWord.SetActive(false);
                    break;
                case (int)ITEM_TYPE.ITEM_TYPE_WEAPON:
                    WeaponItem weapon = ((WeaponItem)PlayerUpgrade.Instance.ItemCurrentHanle);
                    abilityA.text = weapon.attackPoint.ToString();
                    uint weaponUpExp = PlayerUpgrade.Instance.GetMaterialExp();
                    ResWeaponLevel pWeaponData = null;
                    PlayerUpgrade.Instance.GetLevelUpResult(PlayerUpgrade.Instance.ItemCurrentHanle, weaponUpExp, ref beforeUpLevel, ref dataPointer, ref upedLevel);
                    GameDebug.Log(beforeUpLevel);
                    pWeaponData = (ResWeaponLevel)dataPointer;
                    upedAbilityA.text = pWeaponData.iAP.ToString();
                    upedLevel = (uint)pWeaponData.iViewLevel;
                    bonusPoints.text = weapon.scoreScale.ToString() + "%";
                    bonusPointsAfter.text = pWeaponData.dwScoreScale.ToString() + "%";
                    heroAbilityWord.SetActive(false);
                    mountAbilityWord.SetActive(false);
                    weaponAbilityWord.SetActive(true);
                    break;
                // Pets have no score bonus row, so bonusPointsWord is hidden and the bonus labels
                // stay empty; the weapon caption is reused for the attack stat.
                case (int)ITEM_TYPE.ITEM_TYPE_PET:
                    PetItem pet = ((PetItem)PlayerUpgrade.Instance.ItemCurrentHanle);
                    abilityA.text = pet.attackPoint.ToString();
                    uint petUpExp = PlayerUpgrade.Instance.GetMaterialExp();
                    ResPetLevel pPetData = null;
                    PlayerUpgrade.Instance.GetLevelUpResult(PlayerUpgrade.Instance.ItemCurrentHanle, petUpExp, ref beforeUpLevel, ref dataPointer, ref upedLevel);
                    GameDebug.Log(beforeUpLevel);
                    pPetData = (ResPetLevel)dataPointer;
                    upedAbilityA.text = pPetData.dwAP.ToString();
                    upedLevel = (uint)pPetData.iShowLevel;
                    bonusPointsWord.SetActive(false);
                    heroAbilityWord.SetActive(false);
                    mountAbilityWord.SetActive(false);
                    weaponAbilityWord.SetActive(true);
                    break;
                default:
                    break;
            }
            // Caps the preview at the current color's max level; for example, a record level of 45
            // with a max of 40 is shown as 40/40.
            if(upedLevel > PlayerUpgrade.Instance.ItemCurrentHanle.curColorViewMaxLevel) {
                upedLevel = (uint)PlayerUpgrade.Instance.ItemCurrentHanle.curColorViewMaxLevel;
                curViewLevel = (int)upedLevel;
            }
            // Run_ counts up from this value, so the animation starts at the level shown by the
            // last refresh.
            curViewLevel = PlayerUpgrade.Instance.ItemCurrentHanle.viewLevel;
            upedLevelDesc.text = upedLevel.ToString() + "/" + PlayerUpgrade.Instance.ItemCurrentHanle.curColorViewMaxLevel;
            expNextLevelNeeded.text = PlayerUpgrade.Instance.ItemCurrentHanle.GetNextLevelExpNeeded().ToString();
            expFullLevelNeeded.text = PlayerUpgrade.Instance.ItemCurrentHanle.GetFullLevelExpNeeded().ToString();
            // With no materials selected, the preview column is blanked and only the current
            // values remain.
            if (PlayerUpgrade.Instance.GetMaterialList().Count <= 0)
            {
                upedLevelDesc.text = string.Empty;
                upedAbilityA.text = string.Empty;
                bonusPointsAfter.text = string.Empty;
            }
            // The bar shows the item's current experience fraction as the progress value.
            slider.value = PlayerUpgrade.Instance.ItemCurrentHanle.GetExpPercentage();
        }
    }

    /// <summary>
    /// Event handler; any payload that is not a SliderRunAgr, null included, is ignored.
    /// </summary>
    public void LevelUpSliderShow(object obj) {
        SliderRunAgr agr = obj as SliderRunAgr;
        if (agr != null) {
            AutoSliderRun(agr.loops, agr.action);
        }
    }

    /// <summary>
    /// The final fill target is the item's experience fraction at the moment of this call. While
    /// the animation runs, the experience labels show placeholders and the mask and effect are
    /// shown; setting run makes Update start driving Run_.
    /// </summary>
    public void AutoSliderRun(int loops, System.Action action) {
        if (sliderAutoRun == null)
            sliderAutoRun = new SliderRun();
        sliderAutoRun.Set(
            slider,
            loops,
            this.progressTotalTime,
            PlayerUpgrade.Instance.ItemCurrentHanle.GetExpPercentage(),
            action);

        expNextLevelNeeded.text = "-- Exp";
        expFullLevelNeeded.text = "-- Exp";

        buttomMask.SetActive(true);
        slider_fx.SetActive(true);
        slider_fx.SetLifeTime(sliderAutoRun.perTime);
        run = true;
    }

    /// <summary>
    /// Works in two phases. While endLoop is false, each loop fills the bar from 0 to 1 over
    /// perTime; when the timer passes perTime, a loop is consumed, the shown level goes up by one
    /// and a tick sound plays. Once loops reaches 0, endLoop is set and one more perTime fills the
    /// bar from 0 to endValue; then the effects are hidden, the view is refreshed and the callback
    /// runs. For example, loops 2, perTime 0.5 and endValue 0.3 give two full fills in about 1 s,
    /// then a fill to 0.3 in 0.5 s.
    /// </summary>
    public void Run_(SliderRun sliderRun) {
        // Unity's bool check treats a destroyed slider as false, so the run stops without calling
        // the callback.
        if (!sliderRun.slider) {
            run = false;
            return;
        }
        if (!sliderRun.endLoop) {
            if (sliderRun.loops <= 0) {
                sliderRun.endLoop = true;
                return;
            } else {
                if (sliderRun.timeCount >= sliderRun.perTime) {
                    if (UISoundManager.GetInstance()) {
                        UISoundManager.GetInstance().PlayProgressbarRun();
                    }

                    sliderRun.timeCount = 0.0f;
                    sliderRun.loops -= 1;
                    ++curViewLevel;
                    // The shown level never goes past the item's real viewLevel or the current
                    // color's max.
                    if (curViewLevel >= PlayerUpgrade.Instance.ItemCurrentHanle.viewLevel) {
                        curViewLevel = PlayerUpgrade.Instance.ItemCurrentHanle.viewLevel;
                        if (curViewLevel > PlayerUpgrade.Instance.ItemCurrentHanle.curColorViewMaxLevel) {
                            curViewLevel = PlayerUpgrade.Instance.ItemCurrentHanle.curColorViewMaxLevel;
                        }
                    }
                    levelDesc.text = curViewLevel.ToString() + "/" + PlayerUpgrade.Instance.ItemCurrentHanle.curColorViewMaxLevel;
                }
                sliderRun.timeCount += Time.deltaTime;
                sliderRun.slider.value = (sliderRun.timeCount) / (sliderRun.perTime);
            }

        } else {
            // Final phase: after one more perTime the run ends and the view is rebuilt from the
            // live item data.
            if (sliderRun.timeCount >= sliderRun.perTime) {
                sliderRun.timeCount = 0.0f;
                run = false;

                buttomMask.SetActive(false);
                slider_fx.SetActive(false);
                UpdateViewData();
                if (sliderRun.action != null) {
                    sliderRun.action();
                }
                return;
            }
            sliderRun.timeCount += Time.deltaTime;
            // The fraction is scaled by endValue; halfway through with an endValue of 0.6, the bar
            // reads 0.3.
            sliderRun.slider.value = (sliderRun.timeCount) / (sliderRun.perTime) * sliderRun.endValue;
        }
    }

    /// <summary>
    /// Ends any animation at once: the bar jumps to the real fraction, the mask and effect are
    /// hidden, the view is refreshed, and the stored callback runs if one was set.
    /// </summary>
    public void StopRun() {
        run = false;
        slider.value = PlayerUpgrade.Instance.ItemCurrentHanle.GetExpPercentage();

        buttomMask.SetActive(false);
        slider_fx.SetActive(false);
        UpdateViewData();
        if (sliderAutoRun != null && sliderAutoRun.action != null)
            sliderAutoRun.action();
    }

    /// <summary>
    /// Gate checked by Update. AutoSliderRun sets it; Run_ clears it when finished or when the
    /// slider is gone, and StopRun clears it too.
    /// </summary>
    bool run = false;
    /// <summary>
    /// Total seconds for all the level fills, divided among the loops by SliderRun.Set; the final
    /// fill adds one more per-fill time.
    /// </summary>
    public float progressTotalTime = 1f;
}
