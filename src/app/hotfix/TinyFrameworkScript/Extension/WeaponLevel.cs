/// <summary>
/// Reads ResWeaponLevel records by integer key from the DataManager singleton's resource container
/// on each call; the indexer does no ContainsKey check.
/// </summary>
public class WeaponLevel : IResAccessor<OvRes.ResWeaponLevel>
{
	public WeaponLevel()
	{
	}

	public OvRes.ResWeaponLevel this[int key]
	{
		get
		{
            return DataManager.GetInstance().resContainer.GetResWeaponLevel(key);
		}
	}


	public bool ContainsKey(int key)
	{
		return DataManager.GetInstance().resContainer.HasResWeaponLevel(key);
	}
}
