/*
 * Each frame, pulls every CollectableItem within radius of the character's center toward it at
 * speed, and destroys itself after duration seconds.
 */
using UnityEngine;

/// <summary>
/// 磁铁道具效果: 生效期间把玩家附近的可收集物品吸向玩家
/// </summary>
public class MagnetItemEffect : MonoBehaviour
{
    public float duration = 10f;
    public float radius = 8f;
    public float speed = 20f;

    private float timer;

    void Update()
    {
        MainCharacter character = MainCharacter.GetInstance();
        if (character != null)
        {
            Vector3 center = GameHelper.GetCenterPoint(character.gameObject);
            foreach (CollectableItem item in FindObjectsOfType<CollectableItem>())
            {
                Vector3 position = item.transform.position;
                if (Vector3.Distance(position, center) < radius)
                {
                    // MoveTowards stops at the center without overshooting; at speed 20 and a 0.05
                    // s frame an item moves 1 unit.
                    item.transform.position = Vector3.MoveTowards(position, center, speed * Time.deltaTime);
                }
            }
        }

        // The timer runs even when no character is found.
        timer += Time.deltaTime;
        if (timer > duration)
        {
            Destroy(gameObject);
        }
    }
}
