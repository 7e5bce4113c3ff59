/// <summary>
/// 物品系统的类别编号（与物品的itemType对应）
/// </summary>
public static class ItemSystem
{
    public static class ItemType
    {
        /// <summary>
        /// Pet category. Being const, the value 12 is copied into each expression that uses it.
        /// </summary>
        public const int IT_PET = 12;
    }
}
