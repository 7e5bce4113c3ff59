/// <summary>
/// Reads ResHeroLevel records by integer key from the DataManager singleton's resource container on
/// each call, with a matching existence check.
/// </summary>
public class HeroLevel : IResAccessor<OvRes.ResHeroLevel>
{
	public HeroLevel()
	{
	}

	public OvRes.ResHeroLevel this[int key]
	{
		get
		{
            return DataManager.GetInstance().resContainer.GetResHeroLevel(key);
		}
	}


	public bool ContainsKey(int key)
	{
		return DataManager.GetInstance().resContainer.HasResHeroLevel(key);
	}
}
