/*
 * Picks the attack mode an enemy uses next. InitAttack turns pattern weights into cumulative
 * thresholds and stores the config. ResetAttack must run after it, since it reads attackConfig,
 * and it starts a fury countdown only when a terminal mode is set. Update counts that down and
 * raises a one-shot flag read through CheckFuryEnter. GetNextAttack returns the terminal mode
 * after a random number of picks, or on every call while in fury mode, and otherwise a weighted
 * random pattern that avoids repeating the previous one.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackController : MonoBehaviour
{
    const bool enableDebug = false;

    const int InvalidPatternIndex = -1;

    public class Pattern
    {
        internal float probability;
        internal int attackModeIndex;

        internal float normalizedProbability;
    }

    [System.Serializable]
    public class AttackConfig
    {
        public GameObject[] furyModeFxGroup;

        public int attackNumberMin = 3;
        public int attackNumberMax = 5;
        public float furyCountdown = 30;
        public float furyAttackScale = 100;
    }

    AttackConfig attackConfig;
    Pattern[] patterns;

    int terminalModeIndex;
    int previouseModeIndex;
    int counter;
    int attackNumber;

    float timer;
    bool updateTimer;

    bool furyMode;
    bool turnFury;

    BaseEnemy owner;

    public bool FuryMode
    {
        get
        {
            return furyMode;
        }
    }

    public float AttackScale
    {
        get
        {
            return attackConfig.furyAttackScale;
        }
    }

    void Update()
    {
        if (updateTimer)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                updateTimer = false;
                turnFury = true;
            }
        }
    }

    void ResetAttackCounter()
    {
        counter = 0;
        // Random.Range with ints excludes its upper bound, so the +1 makes attackNumberMax
        // reachable; the defaults give 3, 4 or 5.
        attackNumber = Random.Range(attackConfig.attackNumberMin, attackConfig.attackNumberMax + 1);
    }

    //  patterns必须已经处于初始状态
    public void InitAttack(BaseEnemy owner, AttackConfig attackConfig,
        Pattern[] patterns, int terminalModeIndex)
    {
        if (patterns.Length == 0)
        {
            GameDebug.LogError("Attack pattern is null");
            return;
        }

        // Duplicate mode indices are only logged. The pattern stays in the array and can still be
        // picked.
        List<int> patternList = new List<int>();
        foreach (Pattern p in patterns)
        {
            if (patternList.Contains(p.attackModeIndex))
            {
                GameDebug.LogError("Duplicated pattern: " + p.attackModeIndex);
            }
            else
            {
                patternList.Add(p.attackModeIndex);
            }
        }

        float totalWeight = 0;
        foreach (Pattern p in patterns)
        {
            totalWeight += p.probability;
        }
        if (totalWeight == 0)
        {
            GameDebug.LogError("Invalid weight", gameObject);
            return;
        }

        // Each normalizedProbability is the running sum of normalized weights; for example,
        // weights 1 and 3 give thresholds 0.25 and 1.0.
        float lower = 0;
        foreach (Pattern p in patterns)
        {
            p.normalizedProbability = p.probability / totalWeight + lower;
            lower += p.probability / totalWeight;
        }

        // Stored only after validation. An empty or zero-weight array returns earlier and leaves
        // the previous fields in place.
        this.owner = owner;
        this.attackConfig = attackConfig;
        this.patterns = patterns;
        this.terminalModeIndex = terminalModeIndex;
    }

    public void ResetAttack()
    {
        previouseModeIndex = InvalidPatternIndex;
        //when has final mode,open timer
        updateTimer = false;
        if (terminalModeIndex != InvalidPatternIndex)
        {
            updateTimer = true;
        }
        turnFury = false;
        // The countdown value is loaded even when no terminal mode exists, but Update only runs it
        // while updateTimer is set.
        timer = attackConfig.furyCountdown;
        SetFuryMode(false);
        ResetAttackCounter();
    }

    public void SetFuryMode(bool enabled)
    {
        if (enabled)
        {
            foreach (GameObject go in attackConfig.furyModeFxGroup)
            {
                owner.PlayParticle(go);
            }
        }
        else
        {
            foreach (GameObject go in attackConfig.furyModeFxGroup)
            {
                owner.StopParticle(go);
            }
        }
        this.furyMode = enabled;
    }

    //influcence turnFury bool
    public bool CheckFuryEnter()
    {
        // Consumes the flag, so only the first call after the countdown ends returns true.
        if (turnFury)
        {
            turnFury = false;
            return true;
        }
        return false;
    }

    public int GetNextAttack()
    {
        int attackMode = InvalidPatternIndex;
        if (terminalModeIndex != InvalidPatternIndex)
        {
            // In fury mode the terminal mode is returned on every call, and the counter is not
            // reset.
            if (counter >= attackNumber || furyMode)
            {
                attackMode = terminalModeIndex;

                if (!furyMode)
                {
                    ResetAttackCounter();
                }

                previouseModeIndex = attackMode;
                return attackMode;
            }
        }

        // Picks the first pattern whose threshold is at or above the roll. With thresholds 0.25
        // and 1.0, a roll of 0.6 selects index 1.
        float random = Random.Range(0f, 1f);
        int index = 0;
        for (int i = 0; i < patterns.Length; i++)
        {
            if (random <= patterns[i].normalizedProbability)
            {
                index = i;
                break;
            }
        }

        attackMode = patterns[index].attackModeIndex;
        // A repeat of the previous mode moves to the next pattern in array order, wrapping around.
        // With a single pattern, the same mode is returned again.
        if (previouseModeIndex == attackMode)
        {
            //  替换成下一种配置的pattern
            index = (index + 1) % patterns.Length;
            attackMode = patterns[index].attackModeIndex;
        }

        // Only random picks count toward attackNumber; terminal picks either reset the counter or
        // leave it unchanged.
        counter++;

        previouseModeIndex = attackMode;
        return attackMode;
    }
}
