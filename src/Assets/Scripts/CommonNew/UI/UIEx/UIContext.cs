using UnityEngine;

/// <summary>
/// 打开界面时传入的参数，由UIManager挂在界面上
/// </summary>
public class UIContext : MonoBehaviour
{
    public object[] Args;
}
