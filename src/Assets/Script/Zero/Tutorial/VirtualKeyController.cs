using UnityEngine;

/// <summary>
/// 虚拟按键: 战斗界面上的攻击, 跳跃, 技能按钮和左右半屏按钮
/// </summary>
public class VirtualKeyController : MonoBehaviour
{
    public UIButton attack;
    public UIButton jump;
    public UIButton skill;
    public Transform halfScreenAttack;
    public Transform halfScreenJump;
}
