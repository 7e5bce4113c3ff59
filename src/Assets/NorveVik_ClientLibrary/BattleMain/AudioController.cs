/*
 * Plays game audio through two AudioSources that are created as children at Awake: a looping one
 * for background music and a one-shot one for effects. Both play methods turn a SoundType into the
 * clip in clips whose asset name equals the enum member's name, so renaming either side breaks the
 * match.
 */
using UnityEngine;

public class AudioController : BaseSingleton<AudioController>
{
    /// <summary>
    /// Clips are found by name, so each asset must be named exactly like its SoundType member, for
    /// example MainTown.
    /// </summary>
    public AudioClip[] clips;

    public enum SoundType
    {
        Click_button,//按钮点击音效
        backgound_Shop,//商店背景音效
        Buy_gold,//购买修改
        Equip_weapon,//装备武器音效
        BattleReady,//开始战斗倒计时

        level_up,//主地升级音效

        libao_lingqu,//领取礼包

        MainTown,//主地背景

        renwu_lingqu,//领取任务

        wuqi_up,//升级武器

        buyComplete_001,//购买完成

        guanka001,//关卡第一场战斗开始体效
        guanka002,//关卡第二场战斗开始特效
        guanka003,//关卡第三场战斗开始特效
        guanka004,//关卡第四场战斗开始特效
        guanka005,//关卡第五场战斗开始特效
        guanka006,//关卡第六场战斗开始特效
        guanka007,//关卡第七场战斗开始特效
        guanka008,//关卡第八场战斗开始特效

        winer,//胜利
        loster,//失败

        man_addGj,//日收集加攻击（男）
        man_hudun,//日收集护盾（男）
        man_baoji,//日收集暴击（男）

        G_addGj,//日收集加攻击（女）
        G_baoji,//日收集暴击（女）
        G_hudun,//日收集护盾（女）
        man_fuhuo,//复活（男）
        G_fuhuo,//复活（女）

        G_die,//角色死亡 女
        man_die,//角色死亡 男
    }

    public AudioSource Music
    {
        get { return music; }
    }

    public AudioSource Sound
    {
        get { return sound; }
    }

    AudioSource music;
    AudioSource sound;

    void Awake()
    {
        base.Awake();
        InstallAudioComponent();
    }

    void InstallAudioComponent()
    {
        Transform temp = UITools.AddChild(new GameObject("Music"), this.transform);
        music = temp.gameObject.AddComponent<AudioSource>();
        music.loop = true;
        temp = UITools.AddChild(new GameObject("Sound"), this.transform);
        sound = temp.gameObject.AddComponent<AudioSource>();
        // Clears any global listener pause so both new sources are audible after setup.
        AudioListener.pause = false;
    }

    public void PlaySound(SoundType type)
    {
        // There is only one effect source, so a new effect replaces any effect that is still
        // playing.
        sound.clip = GetClip(type);
        sound.Play();
    }

    public void PlayMusic(SoundType type)
    {
        music.clip = GetClip(type);
        music.Play();
    }

    AudioClip GetClip(SoundType type)
    {
        foreach (AudioClip clip in clips)
        {
            if (clip.name == type.ToString())
            {
                return clip;
            }
        }

        // If no clip has that exact name, null is returned and assigned to the source.
        return null;
    }

}
