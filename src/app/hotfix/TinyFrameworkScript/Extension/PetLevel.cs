/// <summary>
/// Reads ResPetLevel records by integer key from the DataManager singleton's resource container on
/// each call, with a matching existence check.
/// </summary>
public class PetLevel : IResAccessor<OvRes.ResPetLevel>
{
	public PetLevel()
	{
	}

	public OvRes.ResPetLevel this[int key]
	{
		get
		{
            return DataManager.GetInstance().resContainer.GetResPetLevel(key);
		}
	}


	public bool ContainsKey(int key)
	{
		return DataManager.GetInstance().resContainer.HasResPetLevel(key);
	}
}
