/*
 * On Awake the level registers itself as LevelManager's current level. On destroy it clears that
 * registration only if it still holds it, so a newer level registered in between is kept.
 */
using UnityEngine;

/// <summary>
/// 关卡控制器: 一个关卡的场景类型和动态物体的挂点, 开始时注册到LevelManager
/// </summary>
public class LevelController : MonoBehaviour
{
    public enum SceneType
    {
        Forest,
        Boss,
    }

    public SceneType sceneType;

    // 关卡中动态生成的物体(掉落, 残骸, 子弹等)挂在这个节点下
    public Transform dynamicGroup;

    void Awake()
    {
        if (dynamicGroup == null)
        {
            // With no group assigned, dynamic objects go under this level's own transform.
            dynamicGroup = transform;
        }

        LevelManager lm = LevelManager.GetInstance();
        if (lm != null)
        {
            lm.currentLevel = this;
        }
    }

    void OnDestroy()
    {
        LevelManager lm = LevelManager.GetInstance();
        if (lm != null && lm.currentLevel == this)
        {
            lm.currentLevel = null;
        }
    }
}
