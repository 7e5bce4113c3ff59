/*
 * Scrolls background layers in LateUpdate relative to the main character's x position. Each layer
 * moves by (1 - parallax) of the distance the character has travelled since referenceX.
 * ResetBackground records referenceX and each layer's offset, so calling it after the character
 * jumps anchors the layers where they currently are.
 */
using UnityEngine;

/// <summary>
/// 背景管理器: 远景层按视差跟随玩家移动, 玩家被传送(复活, 冲刺)后重新对齐背景
/// </summary>
public class BackgroundManager : MonoBehaviour
{
    [System.Serializable]
    public class Layer
    {
        public Transform node;
        // 0 表示完全跟随玩家, 1 表示固定在世界中
        public float parallax;
        internal Vector3 offset;
    }

    public Layer[] layers;

    private static BackgroundManager instance;

    public static BackgroundManager GetInstance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(BackgroundManager)) as BackgroundManager;
        }
        return instance;
    }

    void OnDisable()
    {
        instance = null;
    }

    private float referenceX;

    void Start()
    {
        ResetBackground();
    }

    public void ResetBackground()
    {
        MainCharacter character = MainCharacter.GetInstance();
        if (character == null)
            return;

        referenceX = character.transform.position.x;
        foreach (Layer layer in layers)
        {
            layer.offset = layer.node.position - new Vector3(referenceX, 0, 0);
        }
    }

    void LateUpdate()
    {
        MainCharacter character = MainCharacter.GetInstance();
        if (character == null)
            return;

        float moved = character.transform.position.x - referenceX;
        foreach (Layer layer in layers)
        {
            // A layer's y and z come only from its offset; with parallax 0.25, 8 units of travel
            // move the layer 6 units.
            layer.node.position = new Vector3(referenceX + moved * (1 - layer.parallax), 0, 0) + layer.offset;
        }
    }
}
