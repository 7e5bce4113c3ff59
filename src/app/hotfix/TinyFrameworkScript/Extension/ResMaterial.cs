/*
 * Serves ResItem records, not a separate material table, by integer key from the DataManager
 * singleton's resource container, with a matching existence check.
 */
using OvRes;

public class ResMaterial : IResAccessor<ResItem>
{
	public ResMaterial()
	{
	}

	public ResItem this[int key]
	{
		get
		{
            return DataManager.GetInstance().resContainer.GetResItem(key);
		}
	}

	public bool ContainsKey(int key)
	{
		return DataManager.GetInstance().resContainer.HasResItem(key);
	}
}
