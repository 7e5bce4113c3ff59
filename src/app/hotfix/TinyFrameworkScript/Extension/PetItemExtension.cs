/*
 * Each indexer read fetches the ResPet record for the key and wraps it in a new PetItem, so
 * callers get separate objects. ContainsKey checks the same table.
 */
using OvRes;

public class PetItemExtension : IResAccessor<PetItem>
{
	public PetItemExtension()
	{
	}

	public PetItem this[int key]
	{
		get
		{
			ResPet resPet = DataManager.GetInstance().resContainer.GetResPet(key);
			PetItem petItem = new PetItem(resPet);
			return petItem;
		}
	}


	public bool ContainsKey(int key)
	{
		return DataManager.GetInstance().resContainer.HasResPet(key);
	}
}
