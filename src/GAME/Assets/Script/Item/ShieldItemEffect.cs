/*
 * Registers itself as the character's shield on start and loses one hitCount per HandleDamage
 * call. It ends when hits reach zero or duration passes.
 */
using UnityEngine;

/// <summary>
/// 护盾道具效果: 生效期间替玩家挡住伤害, 挡住次数用完或时间到后消失
/// </summary>
public class ShieldItemEffect : MonoBehaviour
{
    public float duration = 10f;
    public int hitCount = 1;
    public GameObject breakFx;

    private float timer;

    void Start()
    {
        MainCharacter character = MainCharacter.GetInstance();
        if (character != null)
        {
            character.shieldEffect = this;
        }
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > duration)
        {
            Kill();
        }
    }

    public void HandleDamage()
    {
        hitCount--;
        if (hitCount <= 0)
        {
            if (breakFx)
            {
                var fx = Instantiate(breakFx);
                // Adding shifts the effect from its prefab position by the shield's position.
                fx.transform.position += transform.position;
            }
            Kill();
        }
    }

    void Kill()
    {
        MainCharacter character = MainCharacter.GetInstance();
        // Only clears the slot if it still holds this shield, so a newer shield stays registered.
        if (character != null && character.shieldEffect == this)
        {
            character.shieldEffect = null;
        }
        Destroy(gameObject);
    }
}
