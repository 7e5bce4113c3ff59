/*
 * Switches pet expressions by setting the Animator trigger with the same name, and ignores a
 * request for the current expression.
 */
using UnityEngine;

/// <summary>
/// 表情控制器: 宠物的表情(待机, 眨眼, 笑, 生气, 嚎叫)由表情Animator的同名触发器切换
/// </summary>
public class EmotionController : MonoBehaviour
{
    public Animator animator;

    private string currentEmotion;

    public void ChangeEmotion(string name)
    {
        if (currentEmotion == name)
            return;

        if (currentEmotion != null)
        {
            // The previous trigger is reset so that, if it has not been consumed yet, it cannot
            // fire after the new one.
            animator.ResetTrigger(currentEmotion);
        }
        currentEmotion = name;
        animator.SetTrigger(name);
    }
}
