/*
 * When it starts, spawns swordPrefab at the main character's position plus offset and passes
 * damagePoint to its Bullet component. It does nothing if the prefab or the character is missing.
 * base.OnStatusStart runs first, so the duration setup still happens.
 */
using UnityEngine;

/// <summary>
/// 剑气状态: 开始时从玩家位置向前发出一道剑气, 对碰到的敌人造成damagePoint伤害
/// </summary>
public class AirSword : BaseCharacterStatus
{
    public GameObject swordPrefab;
    public Vector3 offset = new Vector3(1f, 1f, 0f);

    internal float damagePoint;

    public override void OnStatusStart()
    {
        base.OnStatusStart();

        MainCharacter character = MainCharacter.GetInstance();
        if (swordPrefab == null || character == null)
            return;

        GameObject go = Instantiate(swordPrefab, character.transform.position + offset, Quaternion.identity) as GameObject;
        Bullet bullet = go.GetComponent<Bullet>();
        if (bullet != null)
        {
            bullet.damagePoint = damagePoint;
        }
    }
}
