/*
 * Appends an item to a pipe-separated log string in place. An empty string takes the item alone,
 * so a then b gives a|b.
 */
namespace LogCollection
{
    /// <summary>
    /// 日志协议串的拼接: 各项之间用 "|" 分隔
    /// </summary>
    public static class Helper
    {
        public static void JointLogItem(ref string content, object item)
        {
            content = content.Length == 0 ? System.Convert.ToString(item) : content + "|" + item;
        }
    }
}
