/*
 * Plays menu and UI sound effects through the single AudioSource this component requires. Awake
 * publishes the component as the static instance, which OnDisable clears. Awake also ties the
 * source's enabled flag to the SOUND_CHANGE event and the saved Sound setting. Named methods each
 * play one fixed clip. The knight, weapon, mount and pet entry points switch on an enum to a
 * per-item method, which plays the clip at the given index or a random one from that item's array.
 * The casino methods can also set a clip on the source as a looping main clip and clear it again.
 */
using cn.sharesdk.unity3d;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class UISoundManager : MonoBehaviour
{
    /// <summary>
    /// PlayKnightAudio has no case for none, so passing it plays nothing; the none values of the
    /// other three enums behave the same way in their switches.
    /// </summary>
    public enum KnightType
    {
        none,
        Yase,
        Launcelot,
        Merlin,
        Lvbu,
        Brynhildr,
        Caesar
    }

    /// <summary>
    /// Each value other than none has a case in PlayWeaponAudio and a matching array in
    /// WeaponAudioContainer.
    /// </summary>
    public enum WeaponType
    {
        none,
        Sword,
        Spear,
        Rod
    }

    public enum MountType
    {
        none,
        Horse,
        Wolf,
        Tiger,
        Fox
    }

    public enum PetType
    {
        none,
        Cat,
        FireDragon,
        IceBall,
        Icecream,
        Mechanicalball,
        Monkey,
        Mouse,
        PurpleCat,
        Strawberry
    }

    /// <summary>
    /// SE音效請放在這.
    /// </summary>
    public AudioClip cancel, comfirm, coinNotEnough, sendStaminaComplete, staminaCost, buyComplete, buyComplete2, buyComplete3, openRewardBox, sell, progressBarRun, petUpgrade;

    /// <summary>
    /// Clip arrays for each knight, filled in the inspector. An empty array makes its Play method
    /// return without sound.
    /// </summary>
    [System.Serializable]
    public class HeroAudioContainer
    {
        public AudioClip[] Caesar;
        public AudioClip[] Launcelot;
        public AudioClip[] Lvbu;
        public AudioClip[] Brynhildr;
        public AudioClip[] Merlin;
        public AudioClip[] Yase;
    }

    /// <summary>
    /// Weapon clip arrays read by PlayRodAudio, PlaySpearAudio and PlaySwordAudio.
    /// </summary>
    [System.Serializable]
    public class WeaponAudioContainer
    {
        public AudioClip[] Sword;
        public AudioClip[] Spear;
        public AudioClip[] Rod;
    }

    /// <summary>
    /// Mount clip arrays read by PlayFoxAudio, PlayHorseAudio, PlayTigerAudio and PlayWolfAudio.
    /// </summary>
    [System.Serializable]
    public class MountAudioContainer
    {
        public AudioClip[] Tiger;
        public AudioClip[] Fox;
        public AudioClip[] Horse;
        public AudioClip[] Wolf;
    }
    /// <summary>
    /// Pet clip arrays, one for each PetType value other than none.
    /// </summary>
    [System.Serializable]
    public class PetAudioContainer
    {
        public AudioClip[] Cat;
        public AudioClip[] FireDragon;
        public AudioClip[] IceBall;
        public AudioClip[] Icecream;
        public AudioClip[] Mechanicalball;
        public AudioClip[] Monkey;
        public AudioClip[] Mouse;
        public AudioClip[] PurpleCat;
        public AudioClip[] Strawberry;
    }
    /// <summary>
    /// Single clips rather than arrays. PlayCasino and PlayCasinoLoop accept any clip as an
    /// argument.
    /// </summary>
    [System.Serializable]
    public class CasinoAudioContainer
    {
        public AudioClip AcTableRotation, AcSummonSuccess, AcSummonAllSuccess, AcCasinoButton;
    }

    /// <summary>
    /// Serialized groups set in the inspector. Each Play...Audio method reads Length on one of
    /// their arrays, so the group and that array must be assigned.
    /// </summary>
    public HeroAudioContainer hero;
    public WeaponAudioContainer weapon;
    public MountAudioContainer mount;
    public PetAudioContainer pet;
    public CasinoAudioContainer casino;
    /// <summary>
    /// Set in Awake and cleared in OnDisable, so GetInstance returns null while the object is
    /// disabled.
    /// </summary>
    private static UISoundManager instance;

    private void Awake()
    {
        instance = this;
        // The handler is registered here and removed in OnDestroy. The saved setting is applied at
        // once, so the source starts in the right state before any event arrives. DataManager's
        // instance is dereferenced directly, so it must exist by the time this runs.
        EventManager.RegisterHandler("SOUND_CHANGE", OnSoundChange);
        OnSoundChange(DataManager.GetInstance().playerSetting.Sound);

        // Resets the global time scale to normal speed each time this component wakes.
        Time.timeScale = 1;
    }

    private void OnDestroy()
    {
        // Unregistering mirrors the registration in Awake, so a destroyed manager no longer
        // receives SOUND_CHANGE.
        EventManager.RemoveHandler("SOUND_CHANGE", OnSoundChange);
    }

    private void OnDisable()
    {
        instance = null;
    }

    /// <summary>
    /// Returns the cached instance without searching the scene. When no instance is awake, it logs
    /// a warning and returns null.
    /// </summary>
    public static UISoundManager GetInstance()
    {
        if (instance == null)
        {
            GameDebug.LogWarning(string.Format("UISoundManager == null"));
        }
        return instance;
    }

    public void PlayStaminaCost()
    {
        // PlayOneShot layers the clip over anything the source is already playing, including a
        // casino loop, without replacing the source's main clip.
        this.GetComponent<AudioSource>().PlayOneShot(staminaCost);
    }

    public void PlaySendStamina()
    {
        this.GetComponent<AudioSource>().PlayOneShot(sendStaminaComplete);
    }

    public void PlayNotEnough()
    {
        this.GetComponent<AudioSource>().PlayOneShot(coinNotEnough);
    }

    public void PlayBuyComplete()
    {
        this.GetComponent<AudioSource>().PlayOneShot(buyComplete);
    }

    public void PlayBuyComplete2()
    {
        this.GetComponent<AudioSource>().PlayOneShot(buyComplete2);
    }

    public void PlayBuyComplete3()
    {
        this.GetComponent<AudioSource>().PlayOneShot(buyComplete3);
    }

    public void PlayOpenRewardBox()
    {
        this.GetComponent<AudioSource>().PlayOneShot(openRewardBox);
    }

    public void PlayCancel()
    {
        this.GetComponent<AudioSource>().PlayOneShot(cancel);
    }

    public void PlaySell()
    {
        this.GetComponent<AudioSource>().PlayOneShot(sell);
    }

    public void PlayConfirm()
    {
        this.GetComponent<AudioSource>().PlayOneShot(comfirm);
    }

    public void PlayProgressbarRun()
    {
        // Each call is a separate one-shot, so repeated calls overlap rather than restart the
        // clip.
        this.GetComponent<AudioSource>().PlayOneShot(progressBarRun);
    }

    public void PlayPetUpgrade()
    {
        this.GetComponent<AudioSource>().PlayOneShot(petUpgrade);
    }

    /// <summary>
    /// SourceIndex is passed through unchanged; a negative or out-of-range value makes the item's
    /// method pick a random clip.
    /// </summary>
    public void PlayKnightAudio(KnightType knighttype, int SourceIndex = -1)
    {
        switch (knighttype)
        {
            case KnightType.Lvbu:
                PlayLvbuAudio(SourceIndex);
                break;

            case KnightType.Brynhildr:
                PlayBrynhildrAudio(SourceIndex);
                break;

            case KnightType.Caesar:
                PlayCeasorAudio(SourceIndex);
                break;

            case KnightType.Launcelot:
                PlayLauncelotAudio(SourceIndex);
                break;

            case KnightType.Merlin:
                PlayMerlinAudio(SourceIndex);
                break;

            case KnightType.Yase:
                PlayYaseAudio(SourceIndex);
                break;
        }
    }

    public void PlayMerlinAudio(int index = -1)
    {
        // An empty array plays nothing. A default or out-of-range index is replaced by a random
        // index from 1 up to Length - 1, because the integer Range excludes its upper bound; with
        // 4 clips, for example, the pick is 1, 2 or 3. The other knight methods below follow the
        // same rule.
        if (hero.Merlin.Length == 0)
            return;

        if (index < 0 || index >= hero.Merlin.Length)
        {
            index = UnityEngine.Random.Range(1, hero.Merlin.Length);
        }

        this.GetComponent<AudioSource>().PlayOneShot(hero.Merlin[index]);
    }

    public void PlayYaseAudio(int index = -1)
    {
        if (hero.Yase.Length == 0)
            return;

        if (index < 0 || index >= hero.Yase.Length)
        {
            index = UnityEngine.Random.Range(1, hero.Yase.Length);
        }

        this.GetComponent<AudioSource>().PlayOneShot(hero.Yase[index]);
    }

    public void PlayCeasorAudio(int index = -1)
    {
        if (hero.Caesar.Length == 0)
            return;

        if (index < 0 || index >= hero.Caesar.Length)
        {
            index = UnityEngine.Random.Range(1, hero.Caesar.Length);
        }

        this.GetComponent<AudioSource>().PlayOneShot(hero.Caesar[index]);
    }

    public void PlayLauncelotAudio(int index = -1)
    {
        if (hero.Launcelot.Length == 0)
            return;

        if (index < 0 || index >= hero.Launcelot.Length)
        {
            index = UnityEngine.Random.Range(1, hero.Launcelot.Length);
        }

        this.GetComponent<AudioSource>().PlayOneShot(hero.Launcelot[index]);
    }

    public void PlayLvbuAudio(int index = -1)
    {
        if (hero.Lvbu.Length == 0)
            return;

        if (index < 0 || index >= hero.Lvbu.Length)
        {
            index = UnityEngine.Random.Range(1, hero.Lvbu.Length);
        }

        this.GetComponent<AudioSource>().PlayOneShot(hero.Lvbu[index]);
    }

    public void PlayBrynhildrAudio(int index = -1)
    {
        if (hero.Brynhildr.Length == 0)
            return;

        if (index < 0 || index >= hero.Brynhildr.Length)
        {
            index = UnityEngine.Random.Range(1, hero.Brynhildr.Length);
        }

        this.GetComponent<AudioSource>().PlayOneShot(hero.Brynhildr[index]);
    }

    /// <summary>
    /// Switches on weaponType and passes index through to the chosen weapon method.
    /// </summary>
    public void PlayWeaponAudio(WeaponType weaponType, int index = -1)
    {
        switch (weaponType)
        {
            case WeaponType.Rod:
                PlayRodAudio(index);
                break;

            case WeaponType.Spear:
                PlaySpearAudio(index);
                break;

            case WeaponType.Sword:
                PlaySwordAudio(index);
                break;
        }
    }

    public void PlayRodAudio(int index = -1)
    {
        // Follows the same rule as the knight methods, except that the random pick starts at 0:
        // with 3 clips it is 0, 1 or 2. The other weapon methods and the mount methods use the
        // same range.
        if (weapon.Rod.Length == 0)
            return;

        if (index < 0 || index >= weapon.Rod.Length)
        {
            index = UnityEngine.Random.Range(0, weapon.Rod.Length);
        }

        this.GetComponent<AudioSource>().PlayOneShot(weapon.Rod[index]);
    }

    public void PlaySpearAudio(int index = -1)
    {
        if (weapon.Spear.Length == 0)
            return;

        if (index < 0 || index >= weapon.Spear.Length)
        {
            index = UnityEngine.Random.Range(0, weapon.Spear.Length);
        }

        this.GetComponent<AudioSource>().PlayOneShot(weapon.Spear[index]);
    }

    public void PlaySwordAudio(int index = -1)
    {
        if (weapon.Sword.Length == 0)
            return;

        if (index < 0 || index >= weapon.Sword.Length)
        {
            index = UnityEngine.Random.Range(0, weapon.Sword.Length);
        }

        this.GetComponent<AudioSource>().PlayOneShot(weapon.Sword[index]);
    }

    /// <summary>
    /// Switches on mountType to one mount method. MountType.none reaches no case and plays nothing.
    /// </summary>
    public void PlayMountAudio(MountType mountType, int idnex = -1)
    {
        switch (mountType)
        {
            case MountType.Fox:
                PlayFoxAudio();
                break;

            case MountType.Horse:
                PlayHorseAudio();
                break;

            case MountType.Tiger:
                PlayTigerAudio();
                break;

            case MountType.Wolf:
                PlayWolfAudio();
                break;
        }
    }

    public void PlayFoxAudio(int index = -1)
    {
        if (mount.Fox.Length == 0)
            return;

        if (index < 0 || index >= mount.Fox.Length)
        {
            index = UnityEngine.Random.Range(0, mount.Fox.Length);
        }

        this.GetComponent<AudioSource>().PlayOneShot(mount.Fox[index]);
    }

    public void PlayHorseAudio(int index = -1)
    {
        if (mount.Horse.Length == 0)
            return;

        if (index < 0 || index >= mount.Horse.Length)
        {
            index = UnityEngine.Random.Range(0, mount.Horse.Length);
        }

        this.GetComponent<AudioSource>().PlayOneShot(mount.Horse[index]);
    }

    public void PlayTigerAudio(int index = -1)
    {
        if (mount.Tiger.Length == 0)
            return;

        if (index < 0 || index >= mount.Tiger.Length)
        {
            index = UnityEngine.Random.Range(0, mount.Tiger.Length);
        }

        this.GetComponent<AudioSource>().PlayOneShot(mount.Tiger[index]);
    }

    public void PlayWolfAudio(int index = -1)
    {
        if (mount.Wolf.Length == 0)
            return;

        if (index < 0 || index >= mount.Wolf.Length)
        {
            index = UnityEngine.Random.Range(0, mount.Wolf.Length);
        }

        this.GetComponent<AudioSource>().PlayOneShot(mount.Wolf[index]);
    }

    public void PlayPetAudio(PetType petType, int index = -1)
    {
        switch (petType)
        {
            case PetType.FireDragon:
                PlayFireDragonAudio();
                break;

            case PetType.IceBall:
                PlayIceBallAudio();
                break;

            case PetType.Cat:
                PlayCatAudio();
                break;

            case PetType.Icecream:
                PlayIcecreamAudio();
                break;

            case PetType.Mechanicalball:
                PlayMechanicalballAudio();
                break;

            case PetType.Monkey:
                PlayMonkeyAudio();
                break;

            case PetType.Mouse:
                PlayMouseAudio();
                break;

            case PetType.PurpleCat:
                PlayPurpleCatAudio();
                break;

            case PetType.Strawberry:
                PlayStrawberryAudio();
                break;
        }
    }

    public void PlayFireDragonAudio(int index = -1)
    {
        if (pet.FireDragon.Length == 0)
            return;

        if (index < 0 || index >= pet.FireDragon.Length)
        {
            // With 2 FireDragon clips, Range(0, 2) yields 0 or 1.
            index = UnityEngine.Random.Range(0, pet.FireDragon.Length);
        }

        this.GetComponent<AudioSource>().PlayOneShot(pet.FireDragon[index]);
    }

    public void PlayIceBallAudio(int index = -1)
    {
        if (pet.IceBall.Length == 0)
            return;

        if (index < 0 || index >= pet.IceBall.Length)
        {
            index = UnityEngine.Random.Range(0, pet.IceBall.Length);
        }

        this.GetComponent<AudioSource>().PlayOneShot(pet.IceBall[index]);
    }

    public void PlayCatAudio(int index = -1)
    {
        if (pet.Cat.Length == 0)
            return;

        if (index < 0 || index >= pet.Cat.Length)
        {
            index = UnityEngine.Random.Range(0, pet.Cat.Length);
        }
    }

    public void PlayIcecreamAudio(int index = -1)
    {
        if (pet.Icecream.Length == 0)
            return;

        if (index < 0 || index >= pet.Icecream.Length)
        {
            index = UnityEngine.Random.Range(0, pet.Icecream.Length);
        }
    }

    public void PlayMechanicalballAudio(int index = -1)
    {
        if (pet.Mechanicalball.Length == 0)
            return;

        if (index < 0 || index >= pet.Mechanicalball.Length)
        {
            index = UnityEngine.Random.Range(0, pet.Mechanicalball.Length);
        }
    }

    public void PlayMonkeyAudio(int index = -1)
    {
        if (pet.Monkey.Length == 0)
            return;

        if (index < 0 || index >= pet.Monkey.Length)
        {
            index = UnityEngine.Random.Range(0, pet.Monkey.Length);
        }
    }

    public void PlayMouseAudio(int index = -1)
    {
        if (pet.Mouse.Length == 0)
            return;

        if (index < 0 || index >= pet.Mouse.Length)
        {
            index = UnityEngine.Random.Range(0, pet.Mouse.Length);
        }
    }

    public void PlayPurpleCatAudio(int index = -1)
    {
        if (pet.PurpleCat.Length == 0)
            return;

        if (index < 0 || index >= pet.PurpleCat.Length)
        {
            index = UnityEngine.Random.Range(0, pet.PurpleCat.Length);
        }
    }

    public void PlayStrawberryAudio(int index = -1)
    {
        if (pet.Strawberry.Length == 0)
            return;

        if (index < 0 || index >= pet.Strawberry.Length)
        {
            index = UnityEngine.Random.Range(0, pet.Strawberry.Length);
        }
    }

    /// <summary>
    /// The event payload must be a boxed bool, or the cast throws. Disabling the source silences
    /// every clip this class plays, since all of them go through it.
    /// </summary>
    void OnSoundChange(object obj)
    {
        bool enable = (bool)obj;
        if (this.GetComponent<AudioSource>() != null)
        {
            // Only enabled changes, so any clip and loop settings from PlayCasinoLoop are kept
            // while the source is off.
            this.GetComponent<AudioSource>().enabled = enable;
        }
        else
        {
            GameDebug.LogWarning("audioSouce == null");
        }
    }

    /// <summary>
    /// Plays any given clip once, in the same way as the fixed-clip methods.
    /// </summary>
    public void PlayCasino(AudioClip ac)
    {
        this.GetComponent<AudioSource>().PlayOneShot(ac);
    }

    public void PlayCasinoLoop(AudioClip ac)
    {
        // Replaces the source's main clip and sets it to loop. A second call swaps in the new clip
        // and starts it from the beginning.
        AudioSource aus = this.GetComponent<AudioSource>();
        aus.clip = ac;
        aus.loop = true;
        aus.Play();
    }

    public void StopCasinoLoop()
    {
        // Clearing clip and loop returns the source to one-shot use, so a later Play call on it
        // has no clip to loop.
        AudioSource aus = this.GetComponent<AudioSource>();
        aus.Stop();
        aus.clip = null;
        aus.loop = false;
    }
}
