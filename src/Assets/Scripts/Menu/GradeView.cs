using UnityEngine;

/// <summary>
/// 图鉴条目的品阶显示
/// </summary>
public class GradeView : MonoBehaviour
{
}
