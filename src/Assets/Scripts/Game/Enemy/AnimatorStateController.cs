/*
 * Answers questions about the Animator's current state by matching state tag hashes on a layer.
 * The layer is 0 unless BindTagLayer mapped the tag elsewhere. CheckAnimatorStateExit keeps a set
 * of tags it has seen active, so it reports an exit only if it was polled while that state was
 * current.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 动画状态控制器: 按状态标签(tag)查询Animator当前状态, 标签默认在第0层, 其它层用BindTagLayer绑定
/// </summary>
public class AnimatorStateController : MonoBehaviour
{
    public Animator animator;

    private Dictionary<int, int> tagLayers = new Dictionary<int, int>();
    private HashSet<int> enteredTags = new HashSet<int>();

    void Awake()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
    }

    public void BindTagLayer(int tagHash, int layer)
    {
        tagLayers[tagHash] = layer;
    }

    bool IsInState(int tagHash)
    {
        int layer;
        if (!tagLayers.TryGetValue(tagHash, out layer))
        {
            layer = 0;
        }
        return animator.GetCurrentAnimatorStateInfo(layer).tagHash == tagHash;
    }

    /// <summary>
    /// 标签对应的状态播放到了指定的归一化时间
    /// </summary>
    public bool CheckAnimatorStateTime(int tagHash, float normalizedTime)
    {
        int layer;
        if (!tagLayers.TryGetValue(tagHash, out layer))
        {
            layer = 0;
        }
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(layer);
        // A different state on the layer gives false even when its own time is past the threshold.
        return info.tagHash == tagHash && info.normalizedTime >= normalizedTime;
    }

    /// <summary>
    /// 标签对应的状态进入过并且已经退出
    /// </summary>
    public bool CheckAnimatorStateExit(int tagHash)
    {
        if (IsInState(tagHash))
        {
            enteredTags.Add(tagHash);
            return false;
        }
        // Remove returns true once, on the first poll after leaving, and then false until the
        // state is seen again; a state entered and left between two polls is not reported.
        return enteredTags.Remove(tagHash);
    }
}
