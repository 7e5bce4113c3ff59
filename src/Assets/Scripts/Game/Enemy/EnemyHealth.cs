/*
 * Each frame, shrinks the bar's x scale to the parent BaseEnemy's share of HP, taking the starting
 * scale as full.
 */
using UnityEngine;

/// <summary>
/// 敌人血条: 按所属敌人的当前生命比例缩放血条
/// </summary>
public class EnemyHealth : MonoBehaviour
{
    public Transform bar;

    private BaseEnemy owner;
    private Vector3 fullScale;

    void Awake()
    {
        owner = GetComponentInParent<BaseEnemy>();
        if (bar != null)
        {
            fullScale = bar.localScale;
        }
    }

    void Update()
    {
        if (owner == null || bar == null || owner.MaxHP <= 0)
            return;

        // Clamped so the ratio stays within 0..1; 30 of 120 HP gives a quarter of the full width.
        float ratio = Mathf.Clamp01(owner.HP / owner.MaxHP);
        bar.localScale = new Vector3(fullScale.x * ratio, fullScale.y, fullScale.z);
    }
}
