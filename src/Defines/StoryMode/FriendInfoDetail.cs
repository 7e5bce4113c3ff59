using UnityEngine;

/// <summary>
/// 关卡结算中好友的详细信息面板
/// </summary>
public class FriendInfoDetail : MonoBehaviour
{
}
