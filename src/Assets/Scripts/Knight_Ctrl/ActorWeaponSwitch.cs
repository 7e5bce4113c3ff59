/*
 * Shows the current actor's weapon and hides the one shown before. Every spawned weapon is cached
 * in list by object name, so later switches reactivate a weapon instead of reloading it. Uncached
 * weapons are loaded through ResourcesManager callbacks. Actor 1004 gets a back-mounted prefab
 * whose name is prefixed with b, and other actors get a right-hand one. Actor 1002 also gets a
 * left-hand copy whose path ends in L. current and current_YSS_R record what the next call must
 * hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActorWeaponSwitch : MonoBehaviour
{
    public Transform weapon_L;
    public Transform backWeapon;
    public Transform weapon_R;

    /// <summary>
    /// Cache of spawned weapons. Lookups compare object names, so every instance is renamed after
    /// Instantiate.
    /// </summary>
    List<GameObject> list = new List<GameObject>();
    GameObject current;
    GameObject current_YSS_R;
    public void ShowWeapon(int weaponID)
    {
        //显示武器 隐藏其他
        if (current != null)//隐藏上一把武器
        {
            current.SetActive(false);
        }

        if (current_YSS_R != null)
        {
            current_YSS_R.SetActive(false);
        }

        //先加载启动显示武器；
        GameObject weapon = CheckWeapon(weaponID);
        // Left-hand copies are cached under the weapon ID followed by L, for example 3005L.
        GameObject _weaponL = CheckWeapon((weaponID.ToString() + "L"));
        if (weapon == null)
        {
            if (BaseSingleton<MainTownController>.Instance.switchActor.currentID == 1004)
            {
                BaseSingleton<ResourcesManager>.Instance.LoadPrefab(("Actor3D_MainTown/Weapons/b" + weaponID), (prefab) =>
                {
                    weapon = Object.Instantiate(prefab);
                    weapon.name = weaponID.ToString();
                    weapon.AddChild(backWeapon, 1);
                    weapon.transform.localRotation = Quaternion.identity;
                    list.Add(weapon);
                    // current is set only inside the load callback, so it points at the new weapon
                    // once the prefab has been delivered.
                    current = weapon;
                });
            }
            else
            {
                BaseSingleton<ResourcesManager>.Instance.LoadPrefab(("Actor3D_MainTown/Weapons/" + weaponID), (prefab) =>
                {
                    weapon = Object.Instantiate(prefab);
                    weapon.name = weaponID.ToString();
                    weapon.AddChild(weapon_R, 1);
                    weapon.transform.localRotation = Quaternion.identity;
                    list.Add(weapon);

                    if (BaseSingleton<MainTownController>.Instance.switchActor.currentID == 1002)
                    {
                        BaseSingleton<ResourcesManager>.Instance.LoadPrefab(("Actor3D_MainTown/Weapons/" + weaponID + "L"), (prefab1) =>
                        {
                            _weaponL = Object.Instantiate(prefab1);
                            _weaponL.AddChild(weapon_L, 1);
                            _weaponL.transform.localRotation = Quaternion.identity;
                            // Named after the prefab, so it matches the ID-plus-L key only if the
                            // asset itself is named that way.
                            _weaponL.name = prefab1.name;
                            list.Add(_weaponL);
                            current_YSS_R = _weaponL;
                        });
                    }

                    current = weapon;
                });
            }
        }
        else
        {
            current = weapon;
            // This may be null for actors without a left weapon; the null check at the top of the
            // next call handles that case.
            current_YSS_R = _weaponL;
            if (BaseSingleton<MainTownController>.Instance.switchActor.currentID == 1002)
            {
                _weaponL.SetActive(true);
            }

            weapon.SetActive(true);
        }
    }

    GameObject CheckWeapon(int weaponID)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // Weapons are stored under their numeric ID as text, so ID 12 matches an object named
            // 12.
            if (list[i].name == weaponID.ToString())
            {
                return list[i];
            }
        }

        return null;
    }
    GameObject CheckWeapon(string weaponID)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].name == weaponID)
            {
                return list[i];
            }
        }

        return null;
    }
}
