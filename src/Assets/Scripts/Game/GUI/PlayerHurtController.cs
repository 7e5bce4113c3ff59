/*
 * Shows damage numbers above a character. InitData hooks ShowDamage into enemyOwner's
 * damageHandler, or else into the parent MainCharacter's. Each hit takes a digit item from
 * HurtFontManager, centers the digits, and keeps the item in a list. LateUpdate keeps each active
 * item following its target and drops items that have gone inactive. Once ownerDead is set and no
 * numbers remain, the controller returns itself to HurtFontManager.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 伤害数字控制器: 挂在玩家或敌人的伤害处理上, 受到伤害时显示伤害数字并让数字跟随角色
/// </summary>
public class PlayerHurtController : MonoBehaviour
{
    [System.Serializable]
    public class TrackUnit
    {
        public Transform target;
        public Vector3 offset;
    }

    internal BaseEnemy enemyOwner;
    internal bool ownerDead;

    internal Vector3 normalScale = Vector3.one;
    internal Vector3 skillScale = Vector3.one;
    internal float normalOffset = 0.3f;
    internal float skillOffset = 0.4f;
    internal Vector3 posOffset = new Vector3(0, 1, 0);

    private List<HurtFontManager.HurtItem> items = new List<HurtFontManager.HurtItem>();

    /// <summary>
    /// 接到所属角色的伤害回调上
    /// </summary>
    public void InitData()
    {
        if (enemyOwner != null)
        {
            enemyOwner.damageHandler = ShowDamage;
        }
        else
        {
            MainCharacter character = GetComponentInParent<MainCharacter>();
            if (character != null)
            {
                character.damageHandler = ShowDamage;
            }
        }
    }

    Transform Owner
    {
        // With an enemy owner the numbers follow that enemy; otherwise the controller's parent
        // transform is the character that is tracked.
        get { return enemyOwner != null ? enemyOwner.transform : transform.parent; }
    }

    void ShowDamage(DamageArgs args)
    {
        HurtFontManager manager = HurtFontManager.GetInstance();
        // Damage below 1 is skipped, and larger values are truncated, so 12.9 shows 12.
        if (manager == null || Owner == null || args.damage < 1)
            return;

        bool critical = args.CheckDamageEffect(DamageEffect.Critical);
        char[] damage = ((int)args.damage).ToString().ToCharArray();
        HurtFontManager.HurtItem item = manager.GetFreeHurtRoot(damage, critical, args, gameObject);

        float spacing = critical ? skillOffset : normalOffset;
        for (int i = 0; i < damage.Length; i++)
        {
            // Digits are centered on the item: three digits at spacing 0.3 sit at -0.3, 0 and 0.3.
            item.sprites[i].transform.localPosition = new Vector3((i - (damage.Length - 1) / 2f) * spacing, 0, 0);
        }
        item.parentNode.transform.localScale = critical ? skillScale : normalScale;

        item.trackUnit = new TrackUnit();
        item.trackUnit.target = Owner;
        item.trackUnit.offset = posOffset;
        item.parentNode.transform.position = Owner.position + posOffset;
        items.Add(item);
    }

    void LateUpdate()
    {
        // Items whose parentNode has gone inactive are dropped before positioning, which lets the
        // list empty out.
        items.RemoveAll(x => !x.parentNode.activeSelf);

        foreach (HurtFontManager.HurtItem item in items)
        {
            if (item.trackUnit.target != null)
            {
                item.parentNode.transform.position = item.trackUnit.target.position + item.trackUnit.offset;
            }
        }

        if (ownerDead && items.Count == 0 && HurtFontManager.GetInstance())
        {
            HurtFontManager.GetInstance().FreeObject(this);
        }
    }
}
