/// <summary>
/// 调试描述: 一段描述的各行一起输出
/// </summary>
public static class BDebug
{
    public static QFramework.Describer Describe(string head)
    {
        return new QFramework.Describer(head);
    }
}
