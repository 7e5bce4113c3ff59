/*
 * Forwards a named message to target with SendMessage, and does nothing while target is unset or
 * has no receiver.
 */
using UnityEngine;

/// <summary>
/// 事件转发: 模型上的动画事件转发给角色(target)上的同名方法
/// </summary>
public class EventRedirector : MonoBehaviour
{
    internal Transform target;

    public void Redirect(string message)
    {
        if (target != null)
        {
            target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }
    }
}
