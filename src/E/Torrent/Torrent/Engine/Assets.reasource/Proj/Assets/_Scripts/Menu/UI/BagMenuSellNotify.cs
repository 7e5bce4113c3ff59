/// <summary>
/// Pairs an equipment item with a flag that marks whether it is sold.
/// </summary>
public class BagMenuSellNotify
{
	public BaseEquipmentItem item;

	public bool isSell;
}
