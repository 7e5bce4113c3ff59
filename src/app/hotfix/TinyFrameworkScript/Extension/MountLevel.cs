/// <summary>
/// Reads ResMountLevel records by integer key from the DataManager singleton's resource container
/// on each call; the indexer does no ContainsKey check.
/// </summary>
public class MountLevel : IResAccessor<OvRes.ResMountLevel>
{
	public MountLevel()
	{
	}

	public OvRes.ResMountLevel this[int key]
	{
		get
		{
            return DataManager.GetInstance().resContainer.GetResMountLevel(key);
		}
	}


	public bool ContainsKey(int key)
	{
		return DataManager.GetInstance().resContainer.HasResMountLevel(key);
	}
}
