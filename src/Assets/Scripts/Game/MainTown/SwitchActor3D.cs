/*
 * Shows one 3D actor model at a time in the main town and cycles through the actors when the
 * MainTownController arrow event fires. Start seeds the starting equipment. It then picks the
 * first actor from the NewGuide key, the saved CurrentActor or the configured default. LoaderActor
 * reuses a cached instance from actorList or loads the prefab asynchronously. SettingActor then
 * activates the actor, restarts its idle loop, sets the name sprite, saves the choice and shows
 * the weapon. An actor id is 1000 plus a 1-based position, and that position also indexes names.
 */
using gamedef;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 角色3D模型显示控制器
/// </summary>
public class SwitchActor3D : MonoBehaviour
{


    /// <summary>
    /// Actor now on display, which SpinWithMouse rotates and SetActorPosition resets; it is null
    /// while a prefab for the new id is still loading.
    /// </summary>
    public GameObject currentActor;
    /// <summary>
    /// Every actor instantiated so far, each named by its id so that CheckActor can reuse it
    /// instead of loading it again.
    /// </summary>
    List<GameObject> actorList = new List<GameObject>();

    /// <summary>
    /// Last arrow direction, kept so that a failed prefab load can move on in the same direction.
    /// </summary>
    MainTownController.Direction arrowDir;

    /// <summary>
    /// Actor id 1000 + n shows names[n - 1], and the length of the array is the number of positions
    /// the arrows cycle through.
    /// </summary>
    public Sprite[] names;
    Image nameSprite;

    /// <summary>
    /// Full actor id such as 1003, not the 1-based position.
    /// </summary>
    public int currentID;

    void Start()
    {
        // Runs first so that equipment records exist before SettingActor reads the used equipment.
        SetOriginalEquip();
        nameSprite = UITools.RecursiveSearch(this.transform.parent, "Name").GetComponent<Image>();

        BaseSingleton<MainTownController>.Instance.OnClickArrow += OnClickArrow;

        // Without the NewGuide key the fixed id 1005 is shown, and the rest of the startup choice
        // is skipped.
        if (!PlayerPrefs.HasKey("NewGuide"))
        {
            LoaderActor(1005);
            return;
        }

        // With no saved choice, the configured default actor is shown and passed to
        // SavePlayerActor.
        if (!PlayerPrefs.HasKey("CurrentActor"))
        {
            LoaderActor((int)ConfigLoader.Config.GameConfig.Property[0].DefaultActor);
            BaseSingleton<SaveDataManager>.Instance.SavePlayerActor(ConfigLoader.Config.GameConfig.Property[0].DefaultActor);
          
        }
        else
        {
            LoaderActor(BaseSingleton<SaveDataManager>.Instance.Get<int>("CurrentActor"));
        }
    }

    void OnDestroy()
    {
        BaseSingleton<MainTownController>.Instance.OnClickArrow -= OnClickArrow;
    }

    /// <summary>
    /// The dictionary entry starts at 0 and SettingActor overwrites it. StopAllCoroutines ends the
    /// previous actor's idle loop before SettingActor starts a new one. A cached instance is set up
    /// at once; otherwise the waiting circle shows until the prefab under
    /// Actor3D_MainTown/&lt;id&gt; arrives.
    /// </summary>
    void LoaderActor(int id)
    {
        currentID = id;
        if (!BaseSingleton<MainTownController>.Instance.actorInfoDic.ContainsKey(id))
        {
            BaseSingleton<MainTownController>.Instance.actorInfoDic.Add(id, 0);
        }
        
        StopAllCoroutines();

        currentActor = CheckActor(id);     

        if (currentActor == null)
        {
            BaseSingleton<MainTownController>.Instance.waitingCircle.SetActive(true);
            BaseSingleton<ResourcesManager>.Instance.LoadPrefab("Actor3D_MainTown/" + id, (go) =>
                {
                    // No prefab for this id, so the code skips to the next actor in the last arrow
                    // direction.
                    if (go == null)
                    {
                        OnClickArrow(arrowDir);
                        return;
                    }
                    currentActor = GameObject.Instantiate(go);
                    currentActor.name = id.ToString();
                    UITools.AddChild(currentActor, this.transform);

                    actorList.Add(currentActor);                    
                    // AddChild zeroed the position, so the actor sits 150 units below the holder's
                    // origin.
                    currentActor.transform.localPosition = Vector2.up * -150;
                    SettingActor(currentActor);             
                    BaseSingleton<MainTownController>.Instance.waitingCircle.SetActive(false);
                    GlobalEvent.DispatchMainTownCurrent(currentID);
                });
        }
        else
        {
            BaseSingleton<MainTownController>.Instance.waitingCircle.SetActive(false);
            SettingActor(currentActor);            
            GlobalEvent.DispatchMainTownCurrent(currentID);
        }
    }

    /// <summary>
    /// Steps the 1-based position and wraps it into 1..names.Length. With 5 names and currentID
    /// 1001, Left gives 0, which wraps to 5 and loads id 1005. Right from 1005 gives 6, which wraps
    /// to 1.
    /// </summary>
    void OnClickArrow(MainTownController.Direction dir)
    {
        arrowDir = dir;
        int index = currentID - 1000;
        if (dir == MainTownController.Direction.Left)
            index--;
        else
            index++;


        if (index <= 0)
            index = names.Length;
        else if (index > names.Length)
            index = 1;


        SwitchActor(index);


    }

    /// <summary>
    /// Linear search of the cache by object name; null means this id has not been instantiated yet.
    /// </summary>
    GameObject CheckActor(int id)
    {
        for (int i = 0; i < actorList.Count; i++)
        {
            if (actorList[i].name == id.ToString())
            {
                return actorList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Loops until stopped: it triggers Idle1, waits 6 s, triggers Idle2 and waits 2.25 s, so one
    /// cycle takes 8.25 s.
    /// </summary>
    public IEnumerator PlayActorIdle(GameObject actor)
    {
        while (true)
        {
            actor.GetComponent<Animator>().SetTrigger("Idle1");
            yield return new WaitForSeconds(6);
            actor.GetComponent<Animator>().SetTrigger("Idle2");
            yield return new WaitForSeconds(2.25f);
        }
    }

    /// <summary>
    /// Takes the 1-based position, not the full id; the old actor is hidden with its drag rotation
    /// cleared.
    /// </summary>
    public void SwitchActor(int id)
    {
        if (currentActor != null)
        {
            currentActor.transform.localRotation = Quaternion.identity;
            currentActor.SetActive(false);
        }
        LoaderActor(1000 + id);
    }

    /// <summary>
    /// CurrentActor is saved only for actors the player owns, so browsing other actors leaves the
    /// saved choice alone. The config for the used equipment's level supplies the ResID stored in
    /// actorInfoDic and passed to ActorWeaponSwitch.
    /// </summary>
    void SettingActor(GameObject actor)
    {
        if (BaseSingleton<SaveDataManager>.Instance.HasPlayerActor((uint)currentID))
        {
            BaseSingleton<SaveDataManager>.Instance.Save<int>(currentID, "CurrentActor");
        }
        
        actor.SetActive(true);
        StartCoroutine(PlayActorIdle(actor));
        nameSprite.sprite = names[currentID - 1000 - 1];
        SaveDataManager.EquipData usedEquip = BaseSingleton<SaveDataManager>.Instance.GetUsedEquipData(currentID);
        gamedef.EquipLevelDefine equipDef = EquipLevelConfigHelper.Instance.Get(usedEquip.ID.ToString());

        BaseSingleton<MainTownController>.Instance.actorInfoDic[currentID] = equipDef.ResID;
        actor.GetComponent<ActorWeaponSwitch>().ShowWeapon(BaseSingleton<MainTownController>.Instance.actorInfoDic[currentID]);
    }

    /// <summary>
    /// Moves the holder for the Actor or Endless screens, and any other name keeps its position.
    /// With isReset the holder returns to its main position, the shown actor is hidden and the
    /// saved CurrentActor is reloaded.
    /// </summary>
    public void SetActorPosition(string uiName, bool isReset = false)
    {
        if (!isReset)
        {
            switch (uiName)
            {
                case ("Actor"):
                    {
                        this.transform.localPosition = new Vector3(-355, 2.57f, -292);
                        break;
                    }
                case ("Endless"):
                    {
                        this.transform.localPosition = new Vector3(350, -9, -292);
                        break;
                    }
            }
        }
        else
        {
            this.transform.localPosition = new Vector3(3, -31, -292);
            currentActor.SetActive(false);
            LoaderActor(BaseSingleton<SaveDataManager>.Instance.Get<int>("CurrentActor"));
        }
        currentActor.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// For each actor, it scans the equip level entries whose ResID matches the actor's first
    /// WeaponID. At the first one whose WepId has no saved data, it saves an EquipData with that
    /// entry's parsed ID and 1, then moves on to the next actor.
    /// </summary>
    void SetOriginalEquip()
    {
        var actorsList = ConfigLoader.Config.Actor.Property;
        var equipLevelList = ConfigLoader.Config.EquipLevel.Property;

        foreach (var actorDef in actorsList)
        {
            foreach (var equipLevel in equipLevelList)
            {
                if (actorDef.WeaponID[0] == equipLevel.ResID)
                {
                    if (BaseSingleton<SaveDataManager>.Instance.GetEquipData(equipLevel.WepId) == null)
                    {
                        BaseSingleton<SaveDataManager>.Instance.SaveEquipData(new SaveDataManager.EquipData(int.Parse(equipLevel.ID), 1));
                        break;
                    }
                }
            }
        }
    }
}
