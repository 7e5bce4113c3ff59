/*
 * Listens for the game-over event while enabled and opens the matching result panel; Awake finds
 * the panels by name under this object. Music is muted and the countdown is disabled before either
 * panel opens.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using gamedef;

/// <summary>
/// 结算界面控制器    
/// </summary>
public class SettlementController : BaseSingleton<SettlementController>
{
    private WinLevelController level;
    private EndlessWinController endless;

    private float _deltaTime;
    public Transform luckDraw;

    public GameResult re;
    void Awake()
    {
        base.Awake();
        level = UITools.RecursiveSearch(this.transform, "Level").GetComponent<WinLevelController>();
        endless = UITools.RecursiveSearch(this.transform, "Endless").GetComponent<EndlessWinController>();
        luckDraw = UITools.RecursiveSearch(this.transform, "LuckDraw");
    }
    void Start()
    {
    }

    private void OnEnable()
    {
        GlobalEvent.GameOver += GameOver;
    }

    private void OnDisable()
    {
        GlobalEvent.GameOver -= GameOver;
    }

    /// <summary>
    /// LevelIn shows the level panel, unpauses audio when the Music setting is 1, and plays the win
    /// or lose sound; any other result plays no sound. The result is kept in re. Every other level
    /// type opens the endless panel.
    /// </summary>
    private void GameOver(LevelType type, GameResult result)
    {
        AudioManager.GetInstance().music.mute = true;
        MainCharacter.GetInstance().CountdownController.enabled = false;
        if (type == LevelType.LevelIn)
        {
            level.gameObject.SetActive(true);
            if (BaseSingleton<SaveDataManager>.Instance.Get<int>("Music") == 1)
            {
                if (AudioListener.pause)
                {
                    AudioListener.pause = false;
                }
            }
            if (result == GameResult.Win)
                BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.winer);
            else
            {
                if (result == GameResult.Lose)
                    BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.loster);
            }

            level.Show(result);

            re = result;
            
        }
        else
        {
            endless.gameObject.SetActive(true);
            endless.Show();
        }
    }

}
