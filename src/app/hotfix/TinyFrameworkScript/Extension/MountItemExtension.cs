/*
 * Each indexer read fetches the ResMount record for the key and builds a new MountItem from it, so
 * repeated reads return different objects. ContainsKey tests the same table.
 */
using OvRes;

public class MountItemExtension : IResAccessor<MountItem>
{
	public MountItemExtension()
	{
	}

	public MountItem this[int key]
	{
		get
		{
			ResMount resMount = DataManager.GetInstance().resContainer.GetResMount(key);
			MountItem mountItem = new MountItem(resMount);
			return mountItem;
		}
	}


	public bool ContainsKey(int key)
	{
		return DataManager.GetInstance().resContainer.HasResMount(key);
	}
}
